// Part of the Xamarin.Forms Android platform stand-in: what the CollectionView/CarouselView renderers do
// with the items. Each item gets a view built from ItemTemplate (or the template a DataTemplateSelector
// picks; without a template, a label with the item's text) with the item as BindingContext; the header,
// footer and, with no items, the empty view are built the same way from their templates or used as they
// are (a view given directly takes the list's BindingContext). All are the list's logical children
// (ItemsView.AddLogicalChild), in order: header, items, footer. They follow the source's changes and are
// stacked along the layout's orientation (a carousel shows each item at its full size, the one at
// Position; it keeps CurrentItem and Position in step). Nothing is virtualized.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Unlike the real renderers, nothing here scrolls, so the list never raises Scrolled or
    /// RemainingItemsThresholdReached.
    /// </summary>
    internal sealed class ItemsViewAdapter
    {
        private static readonly ConditionalWeakTable<ItemsView, ItemsViewAdapter> _adapters = new ConditionalWeakTable<ItemsView, ItemsViewAdapter>();

        private readonly ItemsView _itemsView;
        private readonly List<(object Item, View View)> _items = new List<(object Item, View View)>();
        private readonly List<Element> _shown = new List<Element>();
        private (object Source, DataTemplate Template, View View) _header, _footer, _empty;
        private INotifyCollectionChanged _observed;
        private bool _attached, _refreshPosted, _layoutPosted, _syncing;

        private ItemsViewAdapter(ItemsView itemsView)
        {
            _itemsView = itemsView;
        }

        public static void Attach(ItemsView itemsView)
        {
            var adapter = _adapters.GetValue(itemsView, v => new ItemsViewAdapter(v));
            if (adapter._attached)
                return;

            adapter._attached = true;
            itemsView.PropertyChanged += adapter.OnPropertyChanged;
            itemsView.SizeChanged += adapter.OnSizeChanged;
            itemsView.ScrollToRequested += adapter.OnScrollToRequested;
            adapter.Observe(itemsView.ItemsSource);
            adapter.Refresh();
        }

        public static void Detach(ItemsView itemsView)
        {
            if (!_adapters.TryGetValue(itemsView, out var adapter) || !adapter._attached)
                return;

            adapter._attached = false;
            itemsView.PropertyChanged -= adapter.OnPropertyChanged;
            itemsView.SizeChanged -= adapter.OnSizeChanged;
            itemsView.ScrollToRequested -= adapter.OnScrollToRequested;
            adapter.Observe(null);
        }

        public static bool IsHorizontal(ItemsView itemsView)
        {
            var layout = (itemsView as StructuredItemsView)?.ItemsLayout ?? (itemsView as CarouselView)?.ItemsLayout;
            return (layout as ItemsLayout)?.Orientation == ItemsLayoutOrientation.Horizontal;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ItemsView.ItemsSource):
                    Observe(_itemsView.ItemsSource);
                    PostRefresh();
                    break;
                case nameof(ItemsView.ItemTemplate):
                    _items.Clear();
                    PostRefresh();
                    break;
                case nameof(StructuredItemsView.Header):
                case nameof(StructuredItemsView.HeaderTemplate):
                case nameof(StructuredItemsView.Footer):
                case nameof(StructuredItemsView.FooterTemplate):
                case nameof(ItemsView.EmptyView):
                case nameof(ItemsView.EmptyViewTemplate):
                    PostRefresh();
                    break;
                case nameof(CarouselView.Position):
                    SyncCurrentItem();
                    break;
                case nameof(CarouselView.CurrentItem):
                    SyncPosition();
                    break;
            }
        }

        private void OnScrollToRequested(object sender, ScrollToRequestEventArgs e)
        {
            // A CollectionView's ScrollTo does nothing here, while the real renderer scrolls its
            // list. Only a carousel answers, and it does so by setting Position.
            if (!(_itemsView is CarouselView carousel))
                return;

            var index = e.Mode == ScrollToMode.Element ? _items.FindIndex(i => Equals(i.Item, e.Item)) : e.Index;
            if (index >= 0 && index < _items.Count)
                carousel.Position = index;
        }

        private void Observe(IEnumerable source)
        {
            if (_observed != null)
                _observed.CollectionChanged -= OnCollectionChanged;

            _observed = source as INotifyCollectionChanged;
            if (_observed != null)
                _observed.CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PostRefresh();
        }

        /// <summary>
        /// Changes are taken on the main thread, once for all the changes made meanwhile.
        /// </summary>
        private void PostRefresh()
        {
            if (_refreshPosted)
                return;

            _refreshPosted = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                _refreshPosted = false;
                if (_attached)
                    Refresh();
            });
        }

        private void Refresh()
        {
            // The whole source is read again on every change, whatever the
            // NotifyCollectionChangedEventArgs say, whereas the real adapter applies each add,
            // remove or move to its views.
            var source = _itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var previous = new List<(object Item, View View)>(_items);
            _items.Clear();
            foreach (var item in source)
            {
                // Each view stays with its own item, matched by Equals. The real adapter recycles
                // a view and rebinds it to another item, so BindingContext changes there but not
                // here.
                var reused = previous.FindIndex(p => Equals(p.Item, item));
                if (reused >= 0)
                {
                    _items.Add(previous[reused]);
                    previous.RemoveAt(reused);
                }
                else
                {
                    _items.Add((item, CreateItemView(item)));
                }
            }

            var wanted = new List<Element>();
            if (_itemsView is StructuredItemsView structured)
                AddSupplementary(wanted, ref _header, structured.Header, structured.HeaderTemplate);
            if (_items.Count == 0)
                AddSupplementary(wanted, ref _empty, _itemsView.EmptyView, _itemsView.EmptyViewTemplate);
            wanted.AddRange(_items.Select(i => i.View));
            if (_itemsView is StructuredItemsView structuredFooter)
                AddSupplementary(wanted, ref _footer, structuredFooter.Footer, structuredFooter.FooterTemplate);

            var same = 0;
            while (same < _shown.Count && same < wanted.Count && _shown[same] == wanted[same])
                same++;

            for (var i = _shown.Count - 1; i >= same; i--)
            {
                ((VisualElement)_shown[i]).MeasureInvalidated -= OnItemMeasureInvalidated;
                _itemsView.RemoveLogicalChild(_shown[i]);
                _shown.RemoveAt(i);
            }

            foreach (var element in wanted.Skip(same))
            {
                _itemsView.AddLogicalChild(element);
                ((VisualElement)element).MeasureInvalidated += OnItemMeasureInvalidated;
                _shown.Add(element);
            }

            SyncCurrentItem();
            LayoutItems();
            ((IVisualElementController)_itemsView).InvalidateMeasure(Internals.InvalidationTrigger.MeasureChanged);
        }

        private View CreateItemView(object item)
        {
            var template = _itemsView.ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, _itemsView);

            var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }

        private void AddSupplementary(List<Element> wanted, ref (object Source, DataTemplate Template, View View) shown, object source, DataTemplate template)
        {
            if (shown.View == null || !ReferenceEquals(shown.Source, source) || shown.Template != template)
            {
                View view = null;
                if (template != null)
                {
                    if (template is DataTemplateSelector selector)
                        template = selector.SelectTemplate(source, _itemsView);
                    view = template?.CreateContent() as View;
                    if (view != null)
                        view.BindingContext = source;
                }
                else if (source is View given)
                {
                    view = given;
                }
                else if (source != null)
                {
                    view = new Label { Text = source.ToString() };
                }

                shown = (source, template, view);
            }

            if (shown.View != null)
                wanted.Add(shown.View);
        }

        private void SyncCurrentItem()
        {
            if (!(_itemsView is CarouselView carousel) || _syncing)
                return;

            var position = carousel.Position;
            if (position < 0 || position >= _items.Count)
                return;

            _syncing = true;
            try
            {
                carousel.CurrentItem = _items[position].Item;
            }
            finally
            {
                _syncing = false;
            }
        }

        private void SyncPosition()
        {
            if (!(_itemsView is CarouselView carousel) || _syncing)
                return;

            var index = _items.FindIndex(i => Equals(i.Item, carousel.CurrentItem));
            if (index < 0)
                return;

            _syncing = true;
            try
            {
                carousel.Position = index;
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            LayoutItems();
        }

        private void OnItemMeasureInvalidated(object sender, EventArgs e)
        {
            if (_layoutPosted)
                return;

            _layoutPosted = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                _layoutPosted = false;
                LayoutItems();
            });
        }

        private void LayoutItems()
        {
            var width = _itemsView.Width;
            var height = _itemsView.Height;
            if (width <= 0 || height < 0)
                return;

            var carousel = _itemsView is CarouselView;
            var horizontal = IsHorizontal(_itemsView);
            var layout = (_itemsView as StructuredItemsView)?.ItemsLayout;
            var span = (layout as GridItemsLayout)?.Span ?? 1;
            var spacing = (layout as LinearItemsLayout)?.ItemSpacing
                ?? (horizontal ? (layout as GridItemsLayout)?.HorizontalItemSpacing : (layout as GridItemsLayout)?.VerticalItemSpacing) ?? 0;

            double offset = 0, lineSize = 0;
            var column = 0;
            foreach (var element in _shown.OfType<VisualElement>())
            {
                if (carousel)
                {
                    // Unlike the real CarouselView, which lays its items side by side and scrolls
                    // to Position, this stub gives every item the same full-size rectangle at the
                    // origin.
                    element.Layout(new Rectangle(0, 0, width, height));
                    continue;
                }

                var isItem = _items.Any(i => i.View == element);
                var cells = isItem ? span : 1;
                if (!isItem && column > 0)
                {
                    offset += lineSize + spacing;
                    column = 0;
                    lineSize = 0;
                }

                if (horizontal)
                {
                    var cellHeight = height / cells;
                    var size = element.Measure(double.PositiveInfinity, cellHeight).Request;
                    element.Layout(new Rectangle(offset, column * cellHeight, size.Width, cellHeight));
                    lineSize = Math.Max(lineSize, size.Width);
                }
                else
                {
                    var cellWidth = width / cells;
                    var size = element.Measure(cellWidth, double.PositiveInfinity).Request;
                    element.Layout(new Rectangle(column * cellWidth, offset, cellWidth, size.Height));
                    lineSize = Math.Max(lineSize, size.Height);
                }

                column++;
                if (!isItem || column >= cells)
                {
                    offset += lineSize + spacing;
                    column = 0;
                    lineSize = 0;
                }
            }
        }
    }
}
