// Stand-in for AiForms.Layouts.RepeatableStack (AiForms.Layouts): a StackLayout whose children are built from
// ItemsSource and ItemTemplate and follow the source's collection changes.
using System.Collections;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class RepeatableStack : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeatableStack),
                propertyChanged: (b, o, n) => ((RepeatableStack)b)._repeater.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeatableStack),
                propertyChanged: (b, o, n) => ((RepeatableStack)b)._repeater.Rebuild());

        private readonly ItemsRepeater _repeater;

        public RepeatableStack()
        {
            _repeater = new ItemsRepeater(this, Children, () => ItemTemplate);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>A DataTemplate, or a DataTemplateSelector that picks one for each item.</summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }
    }
}
