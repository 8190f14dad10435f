// Stand-in for PanCardView.CarouselView (CardsView): a carousel that shows one card at a time, built from
// ItemTemplate for the selected item of ItemsSource (the first one; there is no swiping here). It follows
// changes of the source collection and runs SelectionChangedCommand with the item when the shown item changes.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PanCardView
{
    public class CarouselView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView),
                propertyChanged: (b, o, n) => ((CarouselView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView),
                propertyChanged: (b, o, n) => ((CarouselView)b).ShowCard());

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(CarouselView), -1d);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(CarouselView));

        public static readonly BindableProperty TransformationProperty =
            BindableProperty.Create(nameof(Transformation), typeof(string), typeof(CarouselView));

        private object _shownItem;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Width of one card.</summary>
        public double ItemWidth
        {
            get => (double)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        /// <summary>The name of the card change effect, e.g. "CrossFadeTransformation".</summary>
        public string Transformation
        {
            get => (string)GetValue(TransformationProperty);
            set => SetValue(TransformationProperty, value);
        }

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnCollectionChanged;
            }

            if (newSource is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnCollectionChanged;
            }

            ShowCard();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowCard();
        }

        private void ShowCard()
        {
            var item = ItemsSource?.Cast<object>().FirstOrDefault();
            var itemChanged = !Equals(item, _shownItem);
            _shownItem = item;
            Content = item == null ? null : CreateCard(item);

            if (itemChanged && SelectionChangedCommand?.CanExecute(item) == true)
            {
                SelectionChangedCommand.Execute(item);
            }
        }

        private View CreateCard(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template?.CreateContent();
            var card = content is ViewCell cell ? cell.View : content as View;
            if (card != null)
            {
                card.BindingContext = item;
                if (ItemWidth > 0)
                {
                    card.WidthRequest = ItemWidth;
                }
            }

            return card;
        }
    }
}
