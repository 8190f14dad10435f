/*
 * Builds a button-looking control on CustomMrGrid. The constructor creates a cached image and a
 * label and binds their properties to this control's own bindable properties, using the control
 * itself as the binding source. It then adds both to the grid. Setting BackgroundImage, Text,
 * TextColor or the font properties on the control therefore updates the children, whatever binding
 * context the page gives the control.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    /// <summary>
    /// A gesture grid drawn as a button: a stretched background picture under a centred text.
    /// </summary>
    public class Button : CustomMrGrid
    {
        /// <summary>
        /// Declared with new, it hides the base grid's member of the same name. Only this
        /// ImageSource property feeds the inner picture, so a value set through a base-typed
        /// reference does not reach it.
        /// </summary>
        public static readonly new BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(ImageSource), typeof(Button));
        /// <summary>
        /// Defaults to AspectFit, which the image takes through its binding until a page sets
        /// another aspect.
        /// </summary>
        public static readonly BindableProperty BackgroundImageAspectProperty = BindableProperty.Create(nameof(BackgroundImageAspect), typeof(Aspect), typeof(Button), Aspect.AspectFit);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Button));
        /// <summary>
        /// The label receives this -1.0 default through its binding until a size is set.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), -1.0);

        public new ImageSource BackgroundImage { get => (ImageSource)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
        public Aspect BackgroundImageAspect { get => (Aspect)GetValue(BackgroundImageAspectProperty); set => SetValue(BackgroundImageAspectProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public Button()
        {
            var image = new CachedImage();
            // The source: this binding reads the control's own property rather than the binding
            // context, which a page may set to a view model.
            image.SetBinding(CachedImage.SourceProperty, new Binding(nameof(BackgroundImage), source: this));
            image.SetBinding(CachedImage.AspectProperty, new Binding(nameof(BackgroundImageAspect), source: this));
            var label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            // Added image first and label second, so the label is drawn over the picture in the
            // grid's single cell.
            Children.Add(image);
            Children.Add(label);
        }
    }
}
