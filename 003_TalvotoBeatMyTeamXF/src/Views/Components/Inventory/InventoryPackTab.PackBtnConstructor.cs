/*
 * Colors the pack button grid by the bound pack's type and routes its taps to that pack's command,
 * refreshed whenever the binding context changes.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Converters;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPackTab : Grid
    {
        public InventoryPackTab()
        {
            InitializeComponent();

            BindingContextChanged += (sender, e) =>
            {
                // Type is resolved against the grid's binding context and converted from the enum
                // to a background color.
                PackBtnGrid.SetBinding(BackgroundColorProperty, new Binding() { Path = nameof(InventoryPackBindingModel.Type), Converter = new EnumToFieldColorConverter() });

                // Any other context type leaves the previously assigned command in place.
                if (BindingContext is InventoryPackBindingModel model)
                {
                    PackBtnGrid.TappedCommand = model.TappedCommand;
                }
            };
        }
    }
}
