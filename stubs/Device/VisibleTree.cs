// Part of the phone stand-in: what a person sees and touches on the screen. The visible tree holds the
// elements that are visible (IsVisible and opacity above 0 up the tree, and not moved wholly off the
// screen's width by their position or translation, except inside a scroller), in the order they are
// laid out: texts, buttons, entries, images, switches, lists with their items (a carousel shows only
// the item at its position). Layouts that show nothing themselves are left out of the print, their
// children kept. A finger hits the topmost element: among children that overlap (Grid, AbsoluteLayout,
// RelativeLayout) the later one is found first; an element whose whole text is the one asked for is
// found before one whose text only holds it. An element that shows nothing (an overlay that takes taps)
// is found by its whole x:Name. "TEXT#N" picks the Nth of several elements that show TEXT.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.PhoneStandIn
{
    internal static class VisibleTree
    {
        private sealed class Visible
        {
            public Element Element;
            public string Line;
            public int Depth;
        }

        public static string Print(Page page)
        {
            if (page == null)
                return "(no page)";

            var lines = Walk(page, false).Select(v => new string(' ', 2 * v.Depth) + v.Line);
            return string.Join(Environment.NewLine, lines);
        }

        public static bool Tap(Page page, string text)
        {
            // "TEXT#N": the Nth element (from 1, in the order the screen prints them) whose whole
            // text is TEXT, where several show the same text.
            var hash = text.LastIndexOf('#');
            if (hash > 0 && int.TryParse(text.Substring(hash + 1), out var nth) && nth > 0)
            {
                var same = Walk(page, false).Select(v => v.Element).Where(e => Matches(e, text.Substring(0, hash), true)).ToList();
                return nth <= same.Count && Touch(same[nth - 1], text.Substring(0, hash));
            }

            // A text that is the whole label wins over one that only holds it ("LOGIN", not
            // "Google_Login").
            var visible = Walk(page, true).Select(v => v.Element).ToList();
            var hit = visible.FirstOrDefault(e => Matches(e, text, true)) ?? visible.FirstOrDefault(e => Matches(e, text, false));
            return hit != null && Touch(hit, text);
        }

        public static bool Type(Page page, string field, string text)
        {
            foreach (var element in Walk(page, false).Select(v => v.Element))
            {
                string placeholder;
                switch (element)
                {
                    case Entry entry: placeholder = entry.Placeholder; break;
                    case Editor editor: placeholder = editor.Placeholder; break;
                    case SearchBar searchBar: placeholder = searchBar.Placeholder; break;
                    default: continue;
                }

                if (!Contains(placeholder, field) && !Contains(element.StyleId, field) && !Contains(element.AutomationId, field))
                    continue;

                ((InputView)element).Text = text;
                return true;
            }

            return false;
        }

        private static List<Visible> Walk(Page page, bool topmostFirst)
        {
            var found = new List<Visible>();
            if (page != null)
            {
                found.Add(new Visible { Element = page, Line = "[page] " + page.GetType().Name, Depth = 0 });
                foreach (var child in Children(page, topmostFirst))
                    Walk(child, 1, 0, true, topmostFirst, found);
            }

            return found;
        }

        private static void Walk(Element element, int depth, double left, bool clip, bool topmostFirst, List<Visible> found)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible || visual.Opacity <= 0)
                    return;

                left += visual.X + visual.TranslationX;
                if (clip && visual.Width > 0 && (left >= ScreenWidth || left + visual.Width <= 0))
                    return;
            }

            var line = Describe(element);
            if (line != null)
                found.Add(new Visible { Element = element, Line = line, Depth = depth++ });
            else if (topmostFirst && element.StyleId != null && (element as View)?.GestureRecognizers.Count > 0)
                found.Add(new Visible { Element = element, Depth = depth });

            if (element is Label || element is Button || element is InputView)
                return;

            var itemsView = element as ItemsView;
            var items = itemsView?.ItemsSource?.Cast<object>().ToList();
            clip &= !(element is ScrollView) && itemsView == null;
            foreach (var child in Children(element, topmostFirst))
            {
                if (items != null && child.BindingContext != null && items.Contains(child.BindingContext))
                {
                    found.Add(new Visible { Element = child, Line = "[item]", Depth = depth });
                    Walk(child, depth + 1, left, clip, topmostFirst, found);
                }
                else
                {
                    Walk(child, depth, left, clip, topmostFirst, found);
                }
            }
        }

        private static IEnumerable<Element> Children(Element element, bool topmostFirst)
        {
            var children = ((IElementController)element).LogicalChildren.ToList();
            if (element is CarouselView carousel && carousel.ItemsSource?.Cast<object>().Any() == true)
                return children.Skip(carousel.Position).Take(1);

            if (topmostFirst && (element is Grid || element is AbsoluteLayout || element is RelativeLayout))
                children.Reverse();
            return children;
        }

        private static double ScreenWidth => Xamarin.Forms.Device.Info.ScaledScreenSize.Width;

        private static string Describe(Element element)
        {
            switch (element)
            {
                case Label label:
                    var text = TextOf(label);
                    return string.IsNullOrEmpty(text) ? null : "\"" + text.Replace("\n", " / ") + "\"";
                case Button button:
                    return "[button] " + button.Text;
                case Entry entry:
                    return Field("entry", entry.Placeholder ?? entry.StyleId, entry.Text);
                case Editor editor:
                    return Field("editor", editor.Placeholder ?? editor.StyleId, editor.Text);
                case SearchBar searchBar:
                    return Field("search", searchBar.Placeholder ?? searchBar.StyleId, searchBar.Text);
                case Switch toggle:
                    return toggle.IsToggled ? "[switch on]" : "[switch off]";
                case CheckBox check:
                    return check.IsChecked ? "[checkbox on]" : "[checkbox off]";
                case ActivityIndicator indicator:
                    return indicator.IsRunning ? "[busy]" : null;
                case CarouselView carousel:
                    return $"[carousel {carousel.Position + 1}/{carousel.ItemsSource?.Cast<object>().Count() ?? 0}]";
                case ItemsView _:
                    return "[list]";
                case WebView web:
                    return "[web] " + (web.Source as UrlWebViewSource)?.Url;
            }

            var image = ImageName(element);
            return image == null ? null : "[image] " + image;
        }

        private static string Field(string kind, string name, string text)
        {
            return $"[{kind} \"{name}\"]" + (string.IsNullOrEmpty(text) ? string.Empty : " " + text);
        }

        private static string TextOf(Label label)
        {
            return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
        }

        /// <summary>
        /// The file an image view shows (Image, CachedImage and the like: a "Source" ImageSource;
        /// an animation view: its "Animation" file).
        /// </summary>
        private static string ImageName(Element element)
        {
            if (element is Button)
                return null;

            // An animation view (Lottie) shows its animation file.
            if (element.GetType().GetProperty("Animation")?.GetValue(element) is string animation)
                return animation;

            switch (element.GetType().GetProperty("Source")?.GetValue(element))
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.Segments.LastOrDefault();
                case FontImageSource font:
                    return font.Glyph;
                case ImageSource other:
                    return other.GetType().Name;
                default:
                    return null;
            }
        }

        private static bool Matches(Element element, string text, bool whole)
        {
            Func<string, bool> matches = value => whole ? string.Equals(value?.Trim(), text, StringComparison.OrdinalIgnoreCase) : Contains(value, text);
            switch (element)
            {
                case Label label when matches(TextOf(label)):
                case Button button when matches(button.Text):
                    return true;
            }

            return matches(ImageName(element)) || matches(element.AutomationId) || (whole && matches(element.StyleId));
        }

        /// <summary>
        /// What a finger on the element does: a tap on a span of its text that takes taps; else a
        /// view laid over it that takes taps; else the first of the element and its ancestors that takes the touch: a button clicks, a tap
        /// gesture (Xamarin.Forms' or MR.Gestures') fires, a switch or check box toggles, a list item
        /// is selected. A disabled button, switch or check box takes the touch and does nothing;
        /// any other disabled element lets it through to its ancestors.
        /// </summary>
        private static bool Touch(Element element, string text)
        {
            if (element is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => Contains(s.Text, text) && s.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                if (span != null)
                {
                    span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
                    return true;
                }
            }

            // A later sibling that overlaps the element's centre lies on top of it and takes the
            // finger first (a transparent tap area laid over a row).
            var cover = Covering(element);
            if (cover != null)
            {
                cover.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(cover);
                return true;
            }

            for (var current = element; current != null && !(current is Page); current = current.Parent)
            {
                var enabled = !(current is VisualElement visual) || visual.IsEnabled;
                switch (current)
                {
                    case Button button:
                        if (!enabled)
                            return false;
                        var controller = (IButtonController)button;
                        controller.SendPressed();
                        controller.SendReleased();
                        controller.SendClicked();
                        return true;
                    case Switch toggle:
                        if (enabled)
                            toggle.IsToggled = !toggle.IsToggled;
                        return enabled;
                    case CheckBox check:
                        if (enabled)
                            check.IsChecked = !check.IsChecked;
                        return enabled;
                }

                if (!enabled)
                    continue;

                var tap = (current as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)current);
                    return true;
                }

                if (current.Parent is SelectableItemsView list && list.SelectionMode != SelectionMode.None
                    && list.ItemsSource?.Cast<object>().Contains(current.BindingContext) == true)
                {
                    Select(list, current.BindingContext);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The topmost view that takes taps among the later siblings (in a Grid, AbsoluteLayout or
        /// RelativeLayout) of the element or of an ancestor, laid over the element's centre; null
        /// when none is.
        /// </summary>
        private static View Covering(Element element)
        {
            if (!(element is VisualElement visual))
                return null;

            double x = visual.Width / 2, y = visual.Height / 2;
            for (var current = visual; current.Parent is VisualElement parent && !(parent is Page); current = parent)
            {
                x += current.X + current.TranslationX;
                y += current.Y + current.TranslationY;
                if (!(parent is Grid || parent is AbsoluteLayout || parent is RelativeLayout))
                    continue;

                var siblings = ((IElementController)parent).LogicalChildren.ToList();
                for (var i = siblings.Count - 1; i > siblings.IndexOf(current); i--)
                {
                    if (siblings[i] is View view && view.IsVisible && view.Opacity > 0 && view.IsEnabled && !view.InputTransparent
                        && view.Bounds.Contains(x, y) && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        return view;
                }
            }

            return null;
        }

        private static void Select(SelectableItemsView list, object item)
        {
            if (list.SelectionMode == SelectionMode.Single)
            {
                list.SelectedItem = item;
                return;
            }

            var selected = list.SelectedItems;
            if (selected.Contains(item))
                selected.Remove(item);
            else
                selected.Add(item);
        }

        private static bool Contains(string value, string part)
        {
            return !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(part) && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
