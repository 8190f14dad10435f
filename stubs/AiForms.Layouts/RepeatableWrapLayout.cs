// Stand-in for AiForms.Layouts.RepeatableWrapLayout (AiForms.Layouts): a WrapLayout whose children are built
// from ItemsSource and ItemTemplate and follow the source's collection changes; tapping a child (through the
// TapGestureRecognizer each child gets) runs ItemTapCommand with that child's item.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class RepeatableWrapLayout : WrapLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeatableWrapLayout),
                propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b)._repeater.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeatableWrapLayout),
                propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b)._repeater.Rebuild());

        public static readonly BindableProperty ItemTapCommandProperty =
            BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(RepeatableWrapLayout));

        private readonly ItemsRepeater _repeater;

        public RepeatableWrapLayout()
        {
            _repeater = new ItemsRepeater(this, Children, () => ItemTemplate, AddItemTap);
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

        /// <summary>Run with the item of the tapped child.</summary>
        public ICommand ItemTapCommand
        {
            get => (ICommand)GetValue(ItemTapCommandProperty);
            set => SetValue(ItemTapCommandProperty, value);
        }

        private void AddItemTap(View view, object item)
        {
            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += (sender, e) =>
            {
                var command = ItemTapCommand;
                if (command != null && command.CanExecute(item))
                {
                    command.Execute(item);
                }
            };
            view.GestureRecognizers.Add(recognizer);
        }
    }
}
