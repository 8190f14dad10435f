/*
 * Compiled XAML view that shows its booster control only when no booster has been added yet.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinNextContest
    {
        public JoinNextContest(bool isBoosterAdded)
        {
            InitializeComponent();

            // This must follow InitializeComponent, which assigns the named addBooster element.
            addBooster.IsVisible = !isBoosterAdded;
        }
    }
}
