// Stand-in for AiForms.Layouts.WrapLayout (AiForms.Layouts): lays its children out in rows, left to right,
// starting a new row when the next child does not fit; with UniformColumns set, each row holds that many
// children of equal width. Spacing separates children and rows.
using System;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(WrapLayout), 0d,
                propertyChanged: (b, o, n) => ((WrapLayout)b).InvalidateLayout());

        public static readonly BindableProperty UniformColumnsProperty =
            BindableProperty.Create(nameof(UniformColumns), typeof(int), typeof(WrapLayout), 0,
                propertyChanged: (b, o, n) => ((WrapLayout)b).InvalidateLayout());

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>Children per row, all of one width; 0 lets each child take its own width.</summary>
        public int UniformColumns
        {
            get => (int)GetValue(UniformColumnsProperty);
            set => SetValue(UniformColumnsProperty, value);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = Arrange(0, 0, widthConstraint - Padding.HorizontalThickness, false);
            return new SizeRequest(new Size(size.Width + Padding.HorizontalThickness, size.Height + Padding.VerticalThickness));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(x, y, width, true);
        }

        private Size Arrange(double x, double y, double width, bool place)
        {
            var spacing = Spacing;
            var columns = UniformColumns;
            var cellWidth = columns > 0 && !double.IsInfinity(width)
                ? Math.Max(0, (width - spacing * (columns - 1)) / columns)
                : double.PositiveInfinity;

            double rowX = 0, rowY = 0, rowHeight = 0, usedWidth = 0;
            var inRow = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible)
                {
                    continue;
                }

                var request = child.Measure(columns > 0 ? cellWidth : width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request;
                var childWidth = columns > 0 && !double.IsInfinity(cellWidth) ? cellWidth : Math.Min(request.Width, width);

                var full = columns > 0 ? inRow == columns : inRow > 0 && rowX + childWidth > width;
                if (full)
                {
                    rowY += rowHeight + spacing;
                    rowX = 0;
                    rowHeight = 0;
                    inRow = 0;
                }

                if (place)
                {
                    LayoutChildIntoBoundingRegion(child, new Rectangle(x + rowX, y + rowY, childWidth, request.Height));
                }

                rowX += childWidth + spacing;
                rowHeight = Math.Max(rowHeight, request.Height);
                usedWidth = Math.Max(usedWidth, rowX - spacing);
                inRow++;
            }

            return new Size(usedWidth, rowY + rowHeight);
        }
    }
}
