/*
 * Builds a tutorial page as a Grid: five rows are appended to the XAML layout, and the header and
 * bottom labels get different text when the configured provider is Google Play.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.Resources;
using AiForms.Layouts;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tutorial9 : Grid
    {
        public Tutorial9()
        {
            InitializeComponent();

            // These rows follow any the XAML declares; the star row takes the height the four
            // width-scaled rows leave.
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(12) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Helpers.Converter.ToScreenWidth(5) });

            // The setting is a string compared with the enum's name, so any other value keeps the
            // labels' existing text.
            if (App.ConfigurationSettings.BeatMyTeamService.ProviderType == ProviderType.GooglePlay.ToString())
            {
                labelHeader.Text = "PLAY IN THE TOP 20 GLOBAL FOOTBALL COMPETITIONS";
                labelBottom.Text = "3000+ PLAYERS\nTO COLLECT";
            }
        }
    }
}
