/*
 * Extends a gesture-aware Frame with four bindable flags, and each one starts an animation when it
 * becomes true. The tap flag hooks the Down and Up gesture events to a shared button animation.
 * The move-up flag slides the frame in from below while fading it in. The loading and scale flags
 * start pulsing animations that repeat for as long as their flag stays true. Each flag acts only
 * in its property-changed callback, so it has effect only at the moment its value changes.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using MR.Gestures;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomMrFrame : MR.Gestures.Frame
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
                                                                                                   typeof(CustomMrFrame),
                                                                                                   false,
                                                                                                   propertyChanged: IsScaleAnimationPropertyChanged);
        public static readonly BindableProperty MoveUpAnimationProperty = BindableProperty.Create(nameof(MoveUpAnimation),
                                                                                                  typeof(bool),
                                                                                                  typeof(CustomMrFrame),
                                                                                                  false,
                                                                                                  propertyChanged: MoveUpAnimationPropertyChanged);

        public bool MoveUpAnimation
        {
            get => (bool)GetValue(MoveUpAnimationProperty);
            set => SetValue(MoveUpAnimationProperty, value);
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

        static void IsTappedAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The Down and Up handlers are static and get the frame as sender, so one pair serves
            // every instance. Press and release run the same animation.
            var mrgrid = (CustomMrFrame)bindable;
            if ((bool)newValue)
            {
                mrgrid.Down += View_Down;
                mrgrid.Up += View_Up;
            }
        }

        static async void View_Down(object sender, DownUpEventArgs e)
        {
            await UI.ButtonAnimation(sender);
        }

        static async void View_Up(object sender, DownUpEventArgs e)
        {
            await UI.ButtonAnimation(sender);
        }

        static void MoveUpAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrFrame)bindable;
            if ((bool)newValue)
            {
                // The start state is set before the animations are built, because the TranslationY
                // animation reads view.TranslationY as its start value. It therefore begins at the
                // offset from Converter.ToScreenWidth(15) and eases to 0 while Opacity goes from 0
                // to 1, both over 350 ms with CubicOut.
                view.Opacity = 0;
                view.TranslationY = Converter.ToScreenWidth(15);
                var animFrame = new Animation();
                animFrame.Add(0, 1, new Animation(v => view.Opacity = v, 0, 1));
                animFrame.Add(0, 1, new Animation(v => view.TranslationY = v, view.TranslationY, 0));
                // The loading pulse also uses the handle name CA. Committing under a name that is
                // already running on the same view stops the earlier animation.
                animFrame.Commit(view, "CA", 16, 350, Easing.CubicOut, null);
            }
            else
            {
                // Clearing the flag hides the frame at once, with no animation.
                view.Opacity = 0;
            }
        }
        static void IsLoadingAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrFrame)bindable;
            if ((bool)newValue)
            {
                var animFrame = new Animation();
                // One cycle lasts 1500 ms. The first 750 ms fade from the opacity held when the
                // flag turned true down to 0.3, and the last 750 ms fade back up to 1. That start
                // value is captured here, so every later cycle begins from the same value.
                animFrame.Add(0, 0.5, new Animation(v => view.Opacity = v, view.Opacity, 0.3));
                animFrame.Add(0.5, 1, new Animation(v => view.Opacity = v, 0.3, 1));
                // The repeat callback is checked at the end of each cycle, so after the flag turns
                // false the current cycle finishes before the loop stops.
                animFrame.Commit(view, "CA", 16, 1500, null, null, () => view.IsLoadingAnimation);
            }
            else
            {
                // FadeTo runs under its own animation name, so it does not stop a pulse cycle that
                // is still running under CA.
                view.FadeTo(1, 250);
            }
        }

        static void IsScaleAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CustomMrFrame)bindable;
            if ((bool)newValue)
            {
                var animFrame = new Animation();
                // Scale dips from 1 to 0.95 over 750 ms and returns to 1 over the next 750 ms at
                // constant speed. It repeats while IsScaleAnimation is true, and each cycle ends
                // at 1.
                animFrame.Add(0, 0.5, new Animation(v => view.Scale = v, 1, 0.95));
                animFrame.Add(0.5, 1, new Animation(v => view.Scale = v, 0.95, 1));
                animFrame.Commit(view, "CA1", 16, 1500, Easing.Linear, null, () => view.IsScaleAnimation);
            }
        }
    }
}
