// Stand-in for Xamarin.Forms.PancakeView.GradientStop and GradientStopCollection (Xamarin.Forms.PancakeView):
// the colours of a PancakeView's background gradient, each at an offset from 0 to 1.
using System.Collections.ObjectModel;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Holds one gradient colour and its offset as bindable values; nothing here draws them.
    /// </summary>
    public class GradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), default(Color));

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(float), typeof(GradientStop), 0f);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public float Offset
        {
            get => (float)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }

    public class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }
}
