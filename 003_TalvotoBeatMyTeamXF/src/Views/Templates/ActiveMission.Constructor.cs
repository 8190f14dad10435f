/*
 * Constructor and private corner and title fields for a reusable mission content view, whose
 * layout is compiled from the XAML file under the Missions templates path named in the attribute.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lottie.Forms;
using Prism.Navigation;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Application = Xamarin.Forms.Application;
namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Templates\\Missions\\ActiveMission.xaml")]
    public partial class ActiveMission : ContentView
    {
        private Grid leftCorner;
        private Grid rightCorner;
        private Span title;

        public ActiveMission()
        {
            // Builds the view's element tree from the compiled XAML, so it must run before the
            // view's content is read.
            InitializeComponent();
        }
    }
}
