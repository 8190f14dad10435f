/*
 * Binds a tutorial carousel's items, position and item-change command to its binding context. It
 * then assigns a selector whose templates each show one item, expected to be a View, inside a
 * padded ContentView.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views {
    public partial class FTUETutorial : global::Xamarin.Forms.ContentView {
        public FTUETutorial() {
            InitializeComponent();

            carousel.SetBinding(ItemsView.ItemsSourceProperty, "Model.Items");
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouselPosition");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");
            // Each item gets a fresh template from this selector, so items can differ in type
            // while sharing the padding.
            carousel.ItemTemplate = new FTUETutorialSelector();
        }
    }
}
namespace Talvoto.BeatMyTeam.XF.Views {
    public class FTUETutorialSelector : DataTemplateSelector {
        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // Casting with as means an item that is not a View leaves the wrapper empty instead of
            // throwing.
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
