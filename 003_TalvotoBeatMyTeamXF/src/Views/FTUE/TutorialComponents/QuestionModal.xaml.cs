/*
 * Popup view that wires caller-supplied stay and skip commands to its two buttons and, while the
 * user's FtueCompleted setting is false, shows a translated hint about replaying the tutorial from
 * settings.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionModal : ContentView
    {
        public QuestionModal(DelegateCommand stayCommand, DelegateCommand skipCommand)
        {
            // Must run first, because it creates buttonStay, buttonYes and labelInformation from
            // the XAML.
            InitializeComponent();
            buttonStay.TappedCommand = stayCommand;
            buttonYes.TappedCommand = skipCommand;

            if (!Helpers.Settings.UserInfo.FtueCompleted)
            {
                labelInformation.Text = Translations.Get("You can replay this tutorial by visiting your settings section.");
            }
        }
    }
}
