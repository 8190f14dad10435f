/*
 * Sets up the wrap layout so each repeated item is a ContentView whose content is picked by a
 * converter from the item's IsFull value.
 */
using AiForms.Layouts;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class TenGoalPack : ContentView
    {
        private RepeatableWrapLayout list;

        public TenGoalPack()
        {
            InitializeComponent();

            list.ItemTemplate = new DataTemplate(() =>
            {
                var item = new ContentView();
                // The converter is fetched from this view's Resources each time an item is built,
                // so that key must exist there.
                item.SetBinding(ContentView.ContentProperty, new Binding { Path = "IsFull", Converter = (IValueConverter)Resources["TenGoalMissionContentConverter"] });
                return item;
            });
        }
    }
}
