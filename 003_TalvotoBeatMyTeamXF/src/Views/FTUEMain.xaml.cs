/*
 * Binds a carousel's items, position and current-item-changed command to paths on the inherited
 * binding context, and defines a selector that wraps each item in a padded ContentView.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views {
    public partial class FTUEMain : global::Xamarin.Forms.ContentView {
        public FTUEMain() {
            InitializeComponent();

            // The context must expose Model.Items, Model.CarouselPosition and
            // CarouselPositionChangedCommand, or these bindings resolve to nothing.
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "Model.Items");
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouselPosition");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");
        }
    }
}
namespace Talvoto.BeatMyTeam.XF.Views {
    public class FTUEMainSelector : DataTemplateSelector {
        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // The factory captures this item, so each selected template builds a wrapper for one
            // item; a non-View item leaves Content null.
            return new DataTemplate(() => {
                var container = new ContentView
                {
                    Padding = Helpers.Converter.Thickness(1.5, 5),
                    Content = (item as View)
                };

                return container;
            });
        }

        #endregion
    }

}
