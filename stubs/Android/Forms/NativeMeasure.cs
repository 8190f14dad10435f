// Part of the Xamarin.Forms Android platform stand-in: the size a native view would ask for, measured
// plainly so that layout works. Text is measured at an average glyph width of 0.55 em and a line height
// of 1.2 em, wrapped at the width given; controls have the phone's usual sizes; an image (any view
// with an ImageSource "Source") is 48 dp square; a list stacks the item views the platform built.
using System;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal static class NativeMeasure
    {
        private const double GlyphWidth = 0.55;
        private const double LineHeight = 1.2;
        private const double TouchSize = 48;

        public static SizeRequest Measure(VisualElement view, double widthConstraint, double heightConstraint)
        {
            switch (view)
            {
                case Label label:
                    // Spans are joined and measured at the label's own FontSize, while the real
                    // renderer sizes each span with its own font.
                    return Text(TextOf(label), label.FontSize, widthConstraint, 0, 0);
                case Button button:
                    return Text(button.Text, button.FontSize, widthConstraint, 16, 12, TouchSize);
                case SearchBar searchBar:
                    return Field(searchBar.Text ?? searchBar.Placeholder, searchBar.FontSize, widthConstraint);
                case Entry entry:
                    return Field(entry.Text ?? entry.Placeholder, entry.FontSize, widthConstraint);
                case Editor editor:
                    return Field(editor.Text ?? editor.Placeholder, editor.FontSize, widthConstraint);
                case Switch _:
                    return new SizeRequest(new Size(52, 32));
                case CheckBox _:
                case ActivityIndicator _:
                    return new SizeRequest(new Size(TouchSize, TouchSize));
                case ProgressBar _:
                    return new SizeRequest(new Size(Finite(widthConstraint, 100), 4));
                case Slider _:
                    return new SizeRequest(new Size(Finite(widthConstraint, 100), 40));
                case ItemsView itemsView:
                    return Items(itemsView, widthConstraint, heightConstraint);
            }

            // An image is measured at 48 square whatever its picture, while the real renderer
            // measures the loaded bitmap.
            if (view.GetType().GetProperty("Source")?.GetValue(view) is ImageSource)
                return new SizeRequest(new Size(TouchSize, TouchSize));

            // Views that match no case above, such as Picker, DatePicker, TimePicker or Stepper,
            // ask for no space here, while their Android widgets have a real size.
            return new SizeRequest(Size.Zero);
        }

        internal static string TextOf(Label label)
        {
            return label.FormattedText != null
                ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
                : label.Text;
        }

        private static SizeRequest Text(string text, double fontSize, double widthConstraint, double padX, double padY, double minHeight = 0)
        {
            if (fontSize <= 0)
                fontSize = 14;

            var lineHeight = fontSize * LineHeight;
            var available = double.IsInfinity(widthConstraint) ? double.PositiveInfinity : Math.Max(0, widthConstraint - 2 * padX);
            double width = 0, height = 0;
            foreach (var line in (text ?? string.Empty).Split('\n'))
            {
                var lineWidth = line.Length * fontSize * GlyphWidth;
                // Text always wraps to the available width here, ignoring LineBreakMode and
                // MaxLines, which on Android can hold it to one line or a few.
                var rows = lineWidth > available && available > 0 ? Math.Ceiling(lineWidth / available) : 1;
                width = Math.Max(width, Math.Min(lineWidth, available));
                height += rows * lineHeight;
            }

            if (string.IsNullOrEmpty(text))
                width = 0;

            var size = new Size(Math.Ceiling(width + 2 * padX), Math.Max(minHeight, Math.Ceiling(height + 2 * padY)));
            return new SizeRequest(size, new Size(Math.Min(size.Width, 2 * padX + fontSize), size.Height));
        }

        private static SizeRequest Field(string text, double fontSize, double widthConstraint)
        {
            var measured = Text(text, fontSize, double.PositiveInfinity, 8, 0, TouchSize);
            return new SizeRequest(new Size(Finite(widthConstraint, measured.Request.Width), measured.Request.Height));
        }

        private static SizeRequest Items(ItemsView itemsView, double widthConstraint, double heightConstraint)
        {
            var horizontal = ItemsViewAdapter.IsHorizontal(itemsView);
            double width = 0, height = 0;
            foreach (var child in ((IElementController)itemsView).LogicalChildren.OfType<VisualElement>())
            {
                var size = child.Measure(horizontal ? double.PositiveInfinity : widthConstraint,
                    horizontal ? heightConstraint : double.PositiveInfinity, MeasureFlags.IncludeMargins).Request;
                width = horizontal ? width + size.Width : Math.Max(width, size.Width);
                height = horizontal ? Math.Max(height, size.Height) : height + size.Height;
            }

            return new SizeRequest(new Size(width, height), Size.Zero);
        }

        private static double Finite(double constraint, double otherwise)
        {
            return double.IsInfinity(constraint) || double.IsNaN(constraint) ? otherwise : constraint;
        }
    }
}
