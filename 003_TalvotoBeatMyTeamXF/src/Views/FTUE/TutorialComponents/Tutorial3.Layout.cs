/*
 * Builds the third tutorial page's visual tree in code: a header image, a gradient-backed frame, a
 * bottom background image, an inner grid with a translated caption and five card images, a page
 * counter, and skip, next and previous tap targets. Sizes, offsets and fonts come from the
 * project's markup extensions evaluated directly. Tap commands bind to the nearest FTUETutorial
 * ancestor's BindingContext, so the page needs that host.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.TutorialComponents {
    public partial class Tutorial3 : global::Xamarin.Forms.Grid {
        /// <summary>
        /// Grid children added later draw above earlier ones, so this order puts the tap targets on
        /// top of the backgrounds and labels.
        /// </summary>
        private void InitializeComponent() {
            var tutorial3 = this;
            var tutorialStartAnimationConverter = new global::Talvoto.BeatMyTeam.XF.Converters.TutorialStartAnimationConverter();
            tutorial3.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
            tutorial3.Resources.Add("TutorialStartAnimationConverter", tutorialStartAnimationConverter);

            var cachedImage = new global::FFImageLoading.Forms.CachedImage();
            cachedImage.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("header_dark"));
            cachedImage.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
            tutorial3.Children.Add(cachedImage);

            var frame = new global::Xamarin.Forms.Frame();
            var linearGradientBrush = new global::Xamarin.Forms.LinearGradientBrush();
            var gradientStop = new global::Xamarin.Forms.GradientStop();
            var gradientStop2 = new global::Xamarin.Forms.GradientStop();
            var gradientStop3 = new global::Xamarin.Forms.GradientStop();
            frame.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            frame.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 2);
            linearGradientBrush.SetValue(global::Xamarin.Forms.LinearGradientBrush.StartPointProperty, new global::Xamarin.Forms.PointTypeConverter().ConvertFromInvariantString("0.5,0.5"));
            linearGradientBrush.SetValue(global::Xamarin.Forms.LinearGradientBrush.EndPointProperty, new global::Xamarin.Forms.PointTypeConverter().ConvertFromInvariantString("0,1"));
            gradientStop.SetValue(global::Xamarin.Forms.GradientStop.ColorProperty, new global::Xamarin.Forms.Color(0.1882352977991104, 0.2549019753932953, 0.46666666865348816, 1));
            gradientStop.SetValue(global::Xamarin.Forms.GradientStop.OffsetProperty, 0f);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.GradientStop>)linearGradientBrush.GetValue(global::Xamarin.Forms.GradientBrush.GradientStopsProperty)).Add(gradientStop);
            gradientStop2.SetValue(global::Xamarin.Forms.GradientStop.ColorProperty, new global::Xamarin.Forms.Color(0.2705882489681244, 0.20392157137393951, 0.3686274588108063, 1));
            gradientStop2.SetValue(global::Xamarin.Forms.GradientStop.OffsetProperty, 0.5f);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.GradientStop>)linearGradientBrush.GetValue(global::Xamarin.Forms.GradientBrush.GradientStopsProperty)).Add(gradientStop2);
            gradientStop3.SetValue(global::Xamarin.Forms.GradientStop.ColorProperty, new global::Xamarin.Forms.Color(0.18431372940540314, 0.12941177189350128, 0.23137255012989044, 1));
            gradientStop3.SetValue(global::Xamarin.Forms.GradientStop.OffsetProperty, 1f);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.GradientStop>)linearGradientBrush.GetValue(global::Xamarin.Forms.GradientBrush.GradientStopsProperty)).Add(gradientStop3);
            frame.SetValue(global::Xamarin.Forms.VisualElement.BackgroundProperty, linearGradientBrush);
            tutorial3.Children.Add(frame);

            var cachedImage2 = new global::FFImageLoading.Forms.CachedImage();
            cachedImage2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 3);
            cachedImage2.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("new_popup_bottom_bg"));
            cachedImage2.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
            tutorial3.Children.Add(cachedImage2);

            var grid = new global::Xamarin.Forms.Grid();
            grid.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            grid.SetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty, new global::Xamarin.Forms.RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("20*,80*"));

            var label = new global::Xamarin.Forms.Label();
            label.Text = Translate("UPGRADE CARDS AND GET MORE POINTS WHEN THEY SCORE");
            label.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            label.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label.FontSize = ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType.XXLarge);
            label.TranslationY = ScaledWidth("5");
            grid.Children.Add(label);

            var cachedImage3 = CreateCardImage("FTUE3", "3");
            grid.Children.Add(cachedImage3);
            var cachedImage5 = CreateCardImage("FTUE32", "-5");
            grid.Children.Add(cachedImage5);
            var cachedImage6 = CreateCardImage("FTUE36", "7");
            grid.Children.Add(cachedImage6);
            var cachedImage7 = CreateCardImage("FTUE34", "3");
            grid.Children.Add(cachedImage7);
            var cachedImage8 = CreateCardImage("FTUE35", "3");
            grid.Children.Add(cachedImage8);
            tutorial3.Children.Add(grid);

            var label2 = new global::Xamarin.Forms.Label();
            label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            label2.SetValue(global::Xamarin.Forms.Label.TextProperty, "3/9");
            label2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            label2.TranslationX = ScaledWidth("17");
            label2.TranslationY = ScaledWidth("-7");
            label2.FontSize = ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType.Large);
            label2.FontFamily = StaticResource("LightFont");
            tutorial3.Children.Add(label2);

            var customMrGrid = new global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid();
            customMrGrid.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            customMrGrid.SetValue(global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid.IsTappedAnimationProperty, true);
            customMrGrid.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, CreateTutorialBinding("BindingContext.AskForSkipCommand"));
            customMrGrid.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            customMrGrid.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            customMrGrid.HeightRequest = ScaledWidth("13");
            customMrGrid.WidthRequest = ScaledWidth("35");
            customMrGrid.TranslationX = ScaledWidth("-7");
            customMrGrid.TranslationY = ScaledWidth("-7");

            var label3 = new global::Xamarin.Forms.Label();
            label3.Text = Translate("SKIP");
            label3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label3.FontSize = ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType.Large);
            label3.FontFamily = StaticResource("ExtraBoldFont");
            ((global::Xamarin.Forms.Grid)customMrGrid).Children.Add(label3);
            tutorial3.Children.Add(customMrGrid);

            var customMrGrid2 = new global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid();
            customMrGrid2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            customMrGrid2.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 3);
            customMrGrid2.SetValue(global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid.IsTappedAnimationProperty, true);
            customMrGrid2.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, CreateTutorialBinding("BindingContext.NextCommand"));
            customMrGrid2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
            customMrGrid2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
            customMrGrid2.HeightRequest = ScaledWidth("13");
            customMrGrid2.WidthRequest = ScaledWidth("35");
            customMrGrid2.TranslationX = ScaledWidth("-2");

            var cachedImage9 = new global::FFImageLoading.Forms.CachedImage();
            cachedImage9.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("next_button"));
            cachedImage9.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
            ((global::Xamarin.Forms.Grid)customMrGrid2).Children.Add(cachedImage9);

            var label4 = new global::Xamarin.Forms.Label();
            label4.Text = Translate("NEXT");
            label4.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label4.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label4.FontSize = ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType.XLarge);
            label4.TranslationY = ScaledWidth("-.5");
            label4.TranslationX = ScaledWidth("-1");
            label4.FontFamily = StaticResource("ExtraBoldFont");
            ((global::Xamarin.Forms.Grid)customMrGrid2).Children.Add(label4);
            tutorial3.Children.Add(customMrGrid2);

            var customMrGrid3 = new global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid();
            customMrGrid3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            customMrGrid3.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 3);
            customMrGrid3.SetValue(global::Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid.IsTappedAnimationProperty, true);
            customMrGrid3.SetBinding(global::MR.Gestures.Grid.TappedCommandProperty, CreateTutorialBinding("BindingContext.PreviousCommand"));
            customMrGrid3.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
            customMrGrid3.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
            customMrGrid3.HeightRequest = ScaledWidth("13");
            customMrGrid3.WidthRequest = ScaledWidth("35");
            customMrGrid3.TranslationX = ScaledWidth("-35");

            var cachedImage10 = new global::FFImageLoading.Forms.CachedImage();
            cachedImage10.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("previous_button"));
            cachedImage10.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.Fill);
            ((global::Xamarin.Forms.Grid)customMrGrid3).Children.Add(cachedImage10);

            var label5 = new global::Xamarin.Forms.Label();
            label5.Text = Translate("Previous");
            label5.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label5.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            label5.FontSize = ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType.XLarge);
            label5.TranslationY = ScaledWidth("-0.25");
            label5.TranslationX = ScaledWidth("1");
            label5.SetValue(global::Xamarin.Forms.Label.TextTransformProperty, global::Xamarin.Forms.TextTransform.Uppercase);
            label5.FontFamily = StaticResource("ExtraBoldFont");
            ((global::Xamarin.Forms.Grid)customMrGrid3).Children.Add(label5);
            tutorial3.Children.Add(customMrGrid3);
        }

        /// <summary>
        /// Each card sits in the inner grid's 80* row as a scaled 80x80 image shifted up by scaled
        /// 10. Only the horizontal offset differs per card, as in "-5" against "7".
        /// </summary>
        private static global::FFImageLoading.Forms.CachedImage CreateCardImage(string source, string translationX) {
            var cachedImage = new global::FFImageLoading.Forms.CachedImage();
            cachedImage.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            cachedImage.SetValue(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source));
            cachedImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            cachedImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            cachedImage.WidthRequest = ScaledWidth("80");
            cachedImage.HeightRequest = ScaledWidth("80");
            cachedImage.TranslationX = ScaledWidth(translationX);
            cachedImage.TranslationY = ScaledWidth("-10");
            return cachedImage;
        }

        /// <summary>
        /// Walks up the visual tree to the first FTUETutorial, so a path like
        /// "BindingContext.NextCommand" reads that ancestor's context.
        /// </summary>
        private static global::Xamarin.Forms.Binding CreateTutorialBinding(string path) {
            return new global::Xamarin.Forms.Binding(path, source: new global::Xamarin.Forms.RelativeBindingSource(global::Xamarin.Forms.RelativeBindingSourceMode.FindAncestor, typeof(FTUETutorial)));
        }

        private static string Translate(string text) {
            // Runs the markup extension outside XAML with a null service provider.
            return (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::Talvoto.BeatMyTeam.XF.Extensions.TranslationExtension { Text = text }).ProvideValue(null);
        }

        private static double ScaledWidth(string parameter) {
            return (double)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::Talvoto.BeatMyTeam.XF.Extensions.WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double ScaledFontSize(global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeType parameter) {
            return (double)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::Talvoto.BeatMyTeam.XF.Extensions.FontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static string StaticResource(string key) {
            // Fonts come from application-level resources, with the value cast to string.
            return (string)global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
