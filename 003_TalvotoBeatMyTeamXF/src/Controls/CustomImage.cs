/*
 * Runs decorative looping animations on an image, started by setting one of four bool bindable
 * properties to true: a vertical bounce sized from the screen width, a combined grow-and-spin, a
 * horizontal drift, and a scale pulse. Each handler builds a composite animation from timed
 * segments and commits it with a repeat callback that always returns true, so setting the property
 * back to false does not stop a loop once started. A private tap handler forwards a
 * back-navigation message through MessagingCenter once first-time setup is marked complete.
 */
using System;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomImage : Image
    {
        #region Constructor
        public CustomImage() { }
        #endregion

        #region Bindable Properties
        public static readonly BindableProperty IsBounceAnimationProperty = BindableProperty.Create(
            nameof(IsBounceAnimation),
            typeof(bool),
            typeof(CustomImage),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsBounceAnimationPropertyChanged);

        public static readonly BindableProperty IsScaleAnimationProperty = BindableProperty.Create(
            nameof(IsScaleAnimation),
            typeof(bool),
            typeof(CustomImage),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsScaleAnimationPropertyChanged);

        public static readonly BindableProperty IsScaleAndRotateProperty = BindableProperty.Create(
            nameof(IsScaleAndRotate),
            typeof(bool),
            typeof(CustomImage),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsScaleAndRotatePropertyChanged);

        public static readonly BindableProperty IsTranslateLeftProperty = BindableProperty.Create(
            nameof(IsTranslateLeft),
            typeof(bool),
            typeof(CustomImage),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsTranslateLeftPropertyChanged);
        #endregion

        #region Properties
        public bool IsBounceAnimation
        {
            get => (bool)GetValue(IsBounceAnimationProperty);
            set => SetValue(IsBounceAnimationProperty, value);
        }

        public bool IsScaleAnimation
        {
            get => (bool)GetValue(IsScaleAnimationProperty);
            set => SetValue(IsScaleAnimationProperty, value);
        }

        public bool IsScaleAndRotate
        {
            get => (bool)GetValue(IsScaleAndRotateProperty);
            set => SetValue(IsScaleAndRotateProperty, value);
        }

        public bool IsTranslateLeft
        {
            get => (bool)GetValue(IsTranslateLeftProperty);
            set => SetValue(IsTranslateLeftProperty, value);
        }
        #endregion

        #region Events
        /// <summary>
        /// Sends MessagingEvents.BackNavigation with the tapped object as sender, but only when
        /// Settings.UserInfo.FtueCompleted is true; otherwise the tap is ignored.
        /// </summary>
        private static void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Settings.UserInfo.FtueCompleted)
                MessagingCenter.Send<object>(sender, MessagingEvents.BackNavigation);
        }
        #endregion

        #region Events Methods
        private static void IsBounceAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                var cImage = bindable as CustomImage;
                // Both offsets scale with the screen width; with Settings.ScreenWidth 400, _From
                // is 6 and _To is 2, so TranslationY moves from -6 to 2 in the first 750 ms and
                // back to -6 in the next 750 ms.
                var _From = Settings.ScreenWidth * 0.015;
                var _To = Settings.ScreenWidth * 0.005;
                var animation = new Animation();
                animation.Add(0f, 0.5f, new Animation(v => cImage.TranslationY = v, -_From, _To, Easing.SpringOut));
                animation.Add(0.5f, 1f, new Animation(v => cImage.TranslationY = v, _To, -_From, Easing.SpringOut));

                // The repeat callback always returns true, so the bounce continues for as long as
                // the view is animated, regardless of later property values.
                animation.Commit(cImage, "CA1", 16, 1500, null, null, () => true);
            }
        }

        private static void IsScaleAndRotatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                var cImage = bindable as CustomImage;

                var animation = new Animation();
                // Scale and rotation segments share the same time ranges and run together: over
                // 2000 ms, the image grows from 1.5 to 1.7 while spinning 0 to 360 degrees for 900
                // ms, holds for 200 ms, reverses over 800 ms, then holds for the last 100 ms.
                animation.Add(0f, 0.45f, new Animation(v => cImage.Scale = v, 1.5, 1.7, Easing.Linear));
                animation.Add(0f, 0.45f, new Animation(v => cImage.Rotation = v, 0, 360, Easing.Linear));
                animation.Add(0.55f, 0.95f, new Animation(v => cImage.Scale = v, 1.7, 1.5, Easing.Linear));
                animation.Add(0.55f, 0.95f, new Animation(v => cImage.Rotation = v, 360, 0, Easing.Linear));
                animation.Commit(cImage, "CA1", 16, 2000, null, null, () => true);
            }
        }

        private static void IsTranslateLeftPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                var cImage = bindable as CustomImage;

                var animation = new Animation();
                // Over 5000 ms, TranslationX moves out to Converter.ToScreenWidth(5) during the
                // first 2250 ms, holds for 500 ms, then returns to 0 during the final 2250 ms.
                animation.Add(0f, 0.45f, new Animation(v => cImage.TranslationX = v, 0, Converter.ToScreenWidth(5), Easing.SinInOut));
                animation.Add(0.55f, 1f, new Animation(v => cImage.TranslationX = v, Converter.ToScreenWidth(5), 0, Easing.SinInOut));
                animation.Commit(cImage, "CA1", 16, 5000, null, null, () => true);
            }

        }

        private static void IsScaleAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cImage = bindable as CustomImage;

            if ((bool)newValue)
            {
                var animation = new Animation();
                // cImage.Scale is read when the segments are built, so both halves start from that
                // value; starting at 1, scale goes 1 to 0.9 over 500 ms, then starts again from 1
                // and rises to 1.1 over the next 500 ms.
                animation.Add(0f, 0.5f, new Animation(v => cImage.Scale = v, cImage.Scale, 0.9, Easing.SpringOut));
                animation.Add(0.5f, 1f, new Animation(v => cImage.Scale = v, cImage.Scale, 1.1, Easing.SpringOut));
                animation.Commit(cImage, "CA1", 16, 1000, null, null, () => true);
            }
        }
        #endregion
    }
}
