// The pack card template that InventoryPackTab's code-built InitializeComponent (InventoryPackTab.Layout.cs)
// hands to its list, and the field of the nested loader (InventoryPackTab.PackCardTemplate.cs) that a XAML build would
// have generated.
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPackTab : Grid
    {
        private object LoadDataTemplate()
        {
            // The card looks its resources up in this tab first, then in the application.
            return new PackCardDataTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class PackCardDataTemplate
        {
            internal object[] parentValues;
        }
    }
}
