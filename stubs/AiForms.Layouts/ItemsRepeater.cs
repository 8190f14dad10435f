// Part of the AiForms.Layouts stand-in: fills a layout's Children with one view per item of an items source,
// each built from the item template (or the template a DataTemplateSelector picks for the item) with the item
// as its BindingContext, and keeps them in step with the source's collection changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    internal sealed class ItemsRepeater
    {
        private readonly BindableObject _owner;
        private readonly IList<View> _children;
        private readonly Func<DataTemplate> _template;
        private readonly Action<View, object> _onCreated;
        private IEnumerable _source;

        internal ItemsRepeater(BindableObject owner, IList<View> children, Func<DataTemplate> template, Action<View, object> onCreated = null)
        {
            _owner = owner;
            _children = children;
            _template = template;
            _onCreated = onCreated;
        }

        internal void SetSource(IEnumerable source)
        {
            if (_source is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnCollectionChanged;
            }

            _source = source;
            if (_source is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnCollectionChanged;
            }

            Rebuild();
        }

        internal void Rebuild()
        {
            _children.Clear();
            if (_source == null)
            {
                return;
            }

            foreach (var item in _source)
            {
                var view = CreateView(item);
                if (view != null)
                {
                    _children.Add(view);
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    var index = Math.Min(e.NewStartingIndex, _children.Count);
                    foreach (var item in e.NewItems)
                    {
                        var view = CreateView(item);
                        if (view != null)
                        {
                            _children.Insert(index++, view);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    for (var i = 0; i < e.OldItems.Count && e.OldStartingIndex < _children.Count; i++)
                    {
                        _children.RemoveAt(e.OldStartingIndex);
                    }
                    break;
                default:
                    Rebuild();
                    break;
            }
        }

        private View CreateView(object item)
        {
            var template = _template();
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, _owner);
            }

            var content = template?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View;
            if (view != null)
            {
                view.BindingContext = item;
                _onCreated?.Invoke(view, item);
            }

            return view;
        }
    }
}
