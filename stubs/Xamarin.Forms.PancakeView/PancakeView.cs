// Stand-in for Xamarin.Forms.PancakeView.PancakeView (Xamarin.Forms.PancakeView): a ContentView with rounded
// corners and a gradient background; the shape and gradient are kept as values, not drawn.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BackgroundGradientAngleProperty =
            BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);

        public static readonly BindableProperty BackgroundGradientStopsProperty =
            BindableProperty.Create(nameof(BackgroundGradientStops), typeof(GradientStopCollection), typeof(PancakeView),
                defaultValueCreator: _ => new GradientStopCollection());

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>Direction of the background gradient, in degrees.</summary>
        public int BackgroundGradientAngle
        {
            get => (int)GetValue(BackgroundGradientAngleProperty);
            set => SetValue(BackgroundGradientAngleProperty, value);
        }

        public GradientStopCollection BackgroundGradientStops
        {
            get => (GradientStopCollection)GetValue(BackgroundGradientStopsProperty);
            set => SetValue(BackgroundGradientStopsProperty, value);
        }
    }
}
