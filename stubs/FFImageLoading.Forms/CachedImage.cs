// Stand-in for FFImageLoading.Forms.CachedImage (Xamarin.FFImageLoading.Forms): an image view that holds its
// source, aspect, placeholder, fade settings and transformations; nothing is decoded or drawn here.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Each setting is a bindable property with a stub default, and nothing here reads them, so
    /// VisibleTree finds this view only through its Source property by reflection; unlike the
    /// library's view, no load ever starts, so none fails and ErrorPlaceholder is never shown.
    /// </summary>
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        public static readonly BindableProperty FadeAnimationForCachedImagesProperty =
            BindableProperty.Create(nameof(FadeAnimationForCachedImages), typeof(bool), typeof(CachedImage), true);

        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
                defaultValueCreator: _ => new List<ITransformation>());

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        /// <summary>Shown instead of Source when the source cannot be loaded.</summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }

        public bool FadeAnimationForCachedImages
        {
            get => (bool)GetValue(FadeAnimationForCachedImagesProperty);
            set => SetValue(FadeAnimationForCachedImagesProperty, value);
        }

        /// <summary>Applied in order to the loaded picture (circle crop, grayscale, tint...).</summary>
        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }
    }
}
