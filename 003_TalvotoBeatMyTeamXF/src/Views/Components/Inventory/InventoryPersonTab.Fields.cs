// The named elements that InventoryPersonTab's code-built InitializeComponent (InventoryPersonTab.Layout.cs)
// assigns, and the loader of its rarity filter items; a XAML build would have generated them.
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPersonTab : Grid
    {
        private CollectionView carousel;
        private InventoryPersonSelected InventoryPersonSelected;
        private CachedImage orderImage;
        private Grid rarityLayout;
        private CachedImage down_arrow;

        private sealed class RarityTemplateLoader
        {
            internal object[] parentValues;
            internal InventoryPersonTab root;

            // One rarity filter button, as CreateRarityTemplate (InventoryGridAdapter.cs) builds it.
            internal object LoadDataTemplate()
            {
                return root.CreateRarityTemplate().CreateContent();
            }
        }
    }
}
