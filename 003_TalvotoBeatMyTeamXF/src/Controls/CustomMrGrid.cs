/*
 * Extends a gesture-aware Grid with bindable flags that drive animations, plus a disabled look, a
 * background image and the parameter passed to its gesture commands. The command parameters
 * default to the binding context, and CustomParameter can replace them. A BackgroundImage value
 * becomes a CachedImage inserted as the first child, and a SizeChanged handler stretches it over
 * all rows and columns. The tap flags hook the Down and Up gesture events to shared static
 * handlers, and Dispose detaches those handlers along with the size handler.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using MR.Gestures;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomMrGrid : MR.Gestures.Grid, IDisposable
    {
        public static readonly BindableProperty IsTappedAnimationProperty = BindableProperty.Create(nameof(IsTappedAnimation),
                                                                                                    typeof(bool),
                                                                                                    typeof(CustomMrGrid),
                                                                                                    false,
                                                                                                    propertyChanged: IsTappedAnimationPropertyChanged);
        public static readonly BindableProperty IsLoadingAnimationProperty = BindableProperty.Create(nameof(IsLoadingAnimation),
                                                                                                     typeof(bool),
                                                                                                     typeof(CustomMrGrid),
                                                                                                     false,
                                                                                                     propertyChanged: IsLoadingAnimationPropertyChanged);
        public static readonly BindableProperty IsScaleAnimationProperty = BindableProperty.Create(nameof(IsScaleAnimation),
                                                                                                   typeof(bool),
                                                                                                   typeof(CustomMrGrid),
                                                                                                   false,
                                                                                                   propertyChanged: IsScaleAnimationPropertyChanged);
        public static readonly BindableProperty CustomParameterProperty = BindableProperty.Create(nameof(CustomParameter),
                                                                                                   typeof(object),
                                                                                                   typeof(CustomMrGrid),
                                                                                                   null,
                                                                                                   propertyChanged: CustomParameterPropertyChanged);
        public static readonly BindableProperty IsFadeAnimationProperty = BindableProperty.Create(nameof(IsFadeAnimation),
                                                                                                  typeof(bool),
                                                                                                  typeof(CustomMrGrid),
                                                                                                  false,
                                                                                                  propertyChanged: IsFadeAnimationPropertyChanged);
        public static readonly BindableProperty IsTappedRotateYAnimationProperty = BindableProperty.Create(nameof(IsTappedRotateYAnimation),
                                                                                                           typeof(bool),
                                                                                                           typeof(CustomMrGrid),
                                                                                                           false,
                                                                                                           propertyChanged: IsTappedRotateYAnimationPropertyChanged);
        /// <summary>
        /// This is the target angle for the tap rotation. With the default of 0.0 the rotation
        /// handlers turn to 0 and back, so no motion shows until a value is set.
        /// </summary>
        public static readonly BindableProperty RotationYAnimationValueProperty = BindableProperty.Create(nameof(RotationYAnimationValue),
                                                                                                          typeof(double),
                                                                                                          typeof(CustomMrGrid),
                                                                                                          0.0);
        public static readonly BindableProperty FadeAnimationProperty = BindableProperty.Create(nameof(FadeAnimation),
                                                                                                typeof(bool),
                                                                                                typeof(CustomMrGrid),
                                                                                                false,
                                                                                                propertyChanged: FadeAnimationPropertyChanged);
        public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create(nameof(IsDisabled),
                                                                                             typeof(bool),
                                                                                             typeof(CustomMrGrid),
                                                                                             false,
                                                                                             propertyChanged: IsDisabledPropertyChanged);
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage),
                                                                                                  typeof(string),
                                                                                                  typeof(CustomMrGrid),
                                                                                                  null,
                                                                                                  propertyChanged: BackgroundImagePropertyChanged);

        public string BackgroundImage
        {
            get => (string)GetValue(BackgroundImageProperty);
            set => SetValue(BackgroundImageProperty, value);
        }

        public bool IsDisabled
        {
            get => (bool)GetValue(IsDisabledProperty);
            set => SetValue(IsDisabledProperty, value);
        }

        public bool FadeAnimation
        {
            get => (bool)GetValue(FadeAnimationProperty);
            set => SetValue(FadeAnimationProperty, value);
        }

        public object CustomParameter
        {
            get => GetValue(CustomParameterProperty);
            set => SetValue(CustomParameterProperty, value);
        }

        public bool IsLoadingAnimation
        {
            get => (bool)GetValue(IsLoadingAnimationProperty);
            set => SetValue(IsLoadingAnimationProperty, value);
        }

        public bool IsTappedAnimation
        {
            get => (bool)GetValue(IsTappedAnimationProperty);
            set => SetValue(IsTappedAnimationProperty, value);
        }

        public bool IsScaleAnimation
        {
            get => (bool)GetValue(IsScaleAnimationProperty);
            set => SetValue(IsScaleAnimationProperty, value);
        }

        public bool IsFadeAnimation
        {
            get => (bool)GetValue(IsFadeAnimationProperty);
            set => SetValue(IsFadeAnimationProperty, value);
        }

        public bool IsTappedRotateYAnimation
        {
            get => (bool)GetValue(IsTappedRotateYAnimationProperty);
            set => SetValue(IsTappedRotateYAnimationProperty, value);
        }

        public double RotationYAnimationValue
        {
            get => (double)GetValue(RotationYAnimationValueProperty);
            set => SetValue(RotationYAnimationValueProperty, value);
        }

        /// <summary>
        /// Only the BackgroundImage callback sets this. It holds the image currently inserted, so
        /// that image can be removed when the source changes and spanned when the grid is resized.
        /// </summary>
        public CachedImage CustomCachedImage { get; private set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // All four gesture command parameters follow the binding context. A non-null
            // CustomParameter replaces them, but a later change of binding context writes the
            // context back over that value.
            UpCommandParameter = BindingContext;
            DownCommandParameter = BindingContext;
            TappedCommandParameter = BindingContext;
            TappingCommandParameter = BindingContext;

            // The size handler keeps the background image spanning the grid, and Dispose removes
            // it.
            SizeChanged += ColumnDefinitions_ItemSizeChanged;
        }

        void ColumnDefinitions_ItemSizeChanged(object sender, System.EventArgs e)
        {
            // Nothing happens until a background image exists. A span is set only when its count
            // is above zero; with no definitions the image keeps its default span of 1. For
            // example, 3 columns and 2 rows give a column span of 3 and a row span of 2, starting
            // from cell 0,0.
            if (CustomCachedImage != null)
            {
                if (ColumnDefinitions.Count > 0)
                {
                    Xamarin.Forms.Grid.SetColumnSpan(CustomCachedImage, ColumnDefinitions.Count);
                }

                if (RowDefinitions.Count > 0)
                {
                    Xamarin.Forms.Grid.SetRowSpan(CustomCachedImage, RowDefinitions.Count);
                }
            }
        }

        static void IsDisabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var customMrGrid = (CustomMrGrid)bindable;
            if (newValue == null)
            {
                return;
            }

            // True dims the grid to half opacity and false restores full opacity, each over 250 ms
            // with SpringOut. IsEnabled is set to the opposite of the flag.
            customMrGrid.FadeTo((bool)newValue ? 0.5 : 1, 250, Easing.SpringOut);
            customMrGrid.IsEnabled = !(bool)newValue;
        }

        static void CustomParameterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var customMrGrid = (CustomMrGrid)bindable;
            // A null value is ignored, which leaves the parameters taken from the binding context
            // in place.
            if (newValue == null)
            {
                return;
            }

            customMrGrid.UpCommandParameter = newValue;
            customMrGrid.DownCommandParameter = newValue;
            customMrGrid.TappedCommandParameter = newValue;
            customMrGrid.TappingCommandParameter = newValue;
        }

        static void IsTappedAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrgrid = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                mrgrid.Down += View_Down;
                mrgrid.Up += View_Up;
            }
        }
        /// <summary>
        /// The click sound plays only on Down, so a full press sounds once, while the shared button
        /// animation runs on both press and release.
        /// </summary>
        static async void View_Down(object sender, DownUpEventArgs e)
        {
            DependencyService.Get<IAudio>().PlaySound(Interfaces.Sounds.Click);
            await UI.ButtonAnimation(sender);
        }

        static async void View_Up(object sender, DownUpEventArgs e)
        {
            await UI.ButtonAnimation(sender);
        }

        static async void FadeAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                // IsVisible is set before the fade so the fade-in can be seen. The fade starts
                // from the current Opacity and reaches 1 in 250 ms.
                view.IsVisible = true;
                await view.FadeTo(1, 250, Easing.CubicOut);
            }
            else
            {
                // IsVisible is cleared only after the fade-out finishes, so the grid does not
                // vanish abruptly. A fade-out cut short by a later show leaves the grid visible.
                var cancelled = await view.FadeTo(0, 250, Easing.CubicOut);
                if (!cancelled)
                    view.IsVisible = false;
            }
        }
        static void IsLoadingAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                var animFrame = new Animation();
                // One cycle lasts 1500 ms. The first 750 ms go from the captured start opacity to
                // 0.3 and the last 750 ms go back to 1, repeating while IsLoadingAnimation stays
                // true. The repeat check runs after each full cycle.
                animFrame.Add(0, 0.5, new Animation(v => view.Opacity = v, view.Opacity, 0.3));
                animFrame.Add(0.5, 1, new Animation(v => view.Opacity = v, 0.3, 1));
                animFrame.Commit(view, "CA", 16, 1500, null, null, () => view.IsLoadingAnimation);
            }
            else
            {
                // FadeTo uses its own animation name, so it does not cut short a pulse cycle still
                // running under CA.
                view.FadeTo(1, 250);
            }
        }

        static void IsScaleAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                var animFrame = new Animation();
                animFrame.Add(0, 0.5, new Animation(v => view.Scale = v, 1, 0.95));
                animFrame.Add(0.5, 1, new Animation(v => view.Scale = v, 0.95, 1));
                // Scale pulses from 1 to 0.95 and back to 1 over 1500 ms at constant speed. The
                // IsFadeAnimation pulse uses the same handle name, CA1, so starting either one on
                // the same grid stops the other.
                animFrame.Commit(view, "CA1", 16, 1500, Easing.Linear, null, () => view.IsScaleAnimation);
            }
        }
        static void IsFadeAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                var animFrame = new Animation();
                // Opacity goes from 1 to 0.5 over 750 ms and back to 1 over 750 ms, repeating
                // while IsFadeAnimation is true. Each cycle ends at 1, so clearing the flag needs
                // no opacity reset.
                animFrame.Add(0, 0.5, new Animation(v => view.Opacity = v, 1, 0.5));
                animFrame.Add(0.5, 1, new Animation(v => view.Opacity = v, 0.5, 1));
                animFrame.Commit(view, "CA1", 16, 1500, Easing.Linear, null, () => view.IsFadeAnimation);
            }
        }

        static void BackgroundImagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var customMrGrid = (CustomMrGrid)bindable;
            // Only string values are acted on. A null value leaves the current image in place.
            if (newValue != null && newValue.GetType() == typeof(string))
            {
                if (customMrGrid.CustomCachedImage != null)
                {
                    // The previous image is removed first, so only one background image sits in
                    // the grid.
                    customMrGrid.Children.Remove(customMrGrid.CustomCachedImage);
                }

                customMrGrid.CustomCachedImage = new CachedImage
                {
                    Source = newValue as string,
                    Aspect = Aspect.Fill
                };

                // Inserting at index 0 makes the image the first child, so the grid draws it
                // behind the others. It sits in cell 0,0 with span 1 until the next SizeChanged
                // event spans it.
                customMrGrid.Children.Insert(0, customMrGrid.CustomCachedImage);
            }
        }

        static void IsTappedRotateYAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrgrid = (CustomMrGrid)bindable;
            if ((bool)newValue)
            {
                // These handlers are attached only when the flag turns true, and they are removed
                // only in Dispose.
                mrgrid.Down += View_Rotate_Down;
                mrgrid.Up += View_Rotate_Up;
            }
        }
        static async void View_Rotate_Down(object sender, DownUpEventArgs e)
        {
            var view = sender as CustomMrGrid;
            // The grid turns to RotationYAnimationValue and then back to 0, and each step uses the
            // default RotateYTo length of 250 ms. Up runs the same two steps, so a press followed
            // by a release turns the grid twice.
            await view.RotateYTo(view.RotationYAnimationValue);
            await view.RotateYTo(0);
        }

        static async void View_Rotate_Up(object sender, DownUpEventArgs e)
        {
            var view = sender as CustomMrGrid;
            await view.RotateYTo(view.RotationYAnimationValue);
            await view.RotateYTo(0);
        }

        public void Dispose()
        {
            // All removals sit in one try block, and any exception is caught and ignored, so
            // Dispose does not throw. If one removal throws, the removals after it are skipped.
            try
            {
                SizeChanged -= ColumnDefinitions_ItemSizeChanged;
                Down -= View_Rotate_Down;
                Up -= View_Rotate_Up;
                Down -= View_Down;
                Up -= View_Up;
            }
            catch (Exception)
            {

            }
        }
    }
}
