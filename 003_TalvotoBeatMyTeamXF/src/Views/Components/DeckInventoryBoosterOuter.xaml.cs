/*
 * Code-behind whose constructor builds this component's visual tree from its paired XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class DeckInventoryBoosterOuter 
    {
        public DeckInventoryBoosterOuter()
        {
            InitializeComponent();
        }
    }
}
