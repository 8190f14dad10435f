/*
 * Drives looping animations on a gesture-aware content view from four bool bindable properties,
 * each handled by a static property-changed callback that casts the bindable back to the view.
 * IsTappedAnimation wires press and release events to a shared button animation, while the
 * loading, scale and fade properties start opacity or scale pulses that keep repeating only while
 * their property stays true, because each repeat callback reads the property again. The binding
 * context is also copied into the gesture command parameters so bound commands receive the view's
 * data item.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using MR.Gestures;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomContentView : MR.Gestures.ContentView
    {
        #region Constructor
        public CustomContentView() { }
        #endregion

        #region Bindable Properties

        /// <summary>
        /// Two-way by default, so a binding on this property can be written back from the view as
        /// well as read.
        /// </summary>
        public static readonly BindableProperty IsTappedAnimationProperty = BindableProperty.Create(
            nameof(IsTappedAnimation),
            typeof(bool),
            typeof(CustomMrGrid),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsTappedAnimationPropertyChanged);

        public static readonly BindableProperty IsLoadingAnimationProperty = BindableProperty.Create(
            nameof(IsLoadingAnimation),
            typeof(bool),
            typeof(CustomMrGrid),
            defaultValue: false,
            BindingMode.TwoWay,
            propertyChanged: IsLoadingAnimationPropertyChanged);

        public static readonly BindableProperty IsScaleAnimationProperty = BindableProperty.Create(
            nameof(IsScaleAnimation),
            typeof(bool),
            typeof(CustomMrFrame),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsScaleAnimationPropertyChanged);

        public static readonly BindableProperty IsFadeAnimationProperty = BindableProperty.Create(
            nameof(IsFadeAnimation),
            typeof(bool),
            typeof(CustomMrFrame),
            false,
            BindingMode.TwoWay,
            propertyChanged: IsFadeAnimationPropertyChanged);
        #endregion

        #region Properties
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
        #endregion

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Every gesture command gets the current binding context as its parameter, so a
            // command bound inside a templated item receives that item; this runs after the base
            // call so BindingContext already holds the new value.
            UpCommandParameter = BindingContext;
            DownCommandParameter = BindingContext;
            TappedCommandParameter = BindingContext;
            TappingCommandParameter = BindingContext;
        }

        #region Events Method
        /// <summary>
        /// Only a change to true does anything here: it subscribes the Down and Up handlers, and a
        /// change to false leaves the subscriptions as they are.
        /// </summary>
        private static void IsTappedAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrGrid = bindable as CustomContentView;
            if ((bool)newValue)
            {
                mrGrid.Down += View_Down;
                mrGrid.Up += View_Up;
            }
        }

        /// <summary>
        /// Both press and release run the same UI.ButtonAnimation on the view that raised the
        /// event; async void lets the gesture event return without waiting for the animation.
        /// </summary>
        private static async void View_Down(object sender, DownUpEventArgs e)
        {
            await UI.ButtonAnimation(sender);
        }

        private static async void View_Up(object sender, DownUpEventArgs e)
        {
            await UI.ButtonAnimation(sender);
        }

        private static void IsLoadingAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrGrid = (CustomContentView)bindable;

            if ((bool)newValue)
            {
                var animation = new Animation();
                // Opacity is read once when the animation is built, so every repeated cycle starts
                // from that value; starting at 1, opacity goes 1 to 0.3 over the first 750 ms and
                // back to 1 over the next 750 ms.
                animation.Add(0f, 0.5f, new Animation(v => mrGrid.Opacity = v, mrGrid.Opacity, 0.3));
                animation.Add(0.5f, 1f, new Animation(v => mrGrid.Opacity = v, 0.3, 1));
                // Ticks every 16 ms for 1500 ms with no easing; the repeat callback returns the
                // current IsLoadingAnimation, so the loop stops after the cycle during which the
                // property turned false.
                animation.Commit(mrGrid, "CA", 16, 1500, null, null, () => mrGrid.IsLoadingAnimation);
                return;
            }
            // Reached when the property becomes false: opacity returns to 1 over 250 ms and the
            // returned task is discarded, so the property change does not wait for it.
            _ = mrGrid.FadeTo(1, 250, Easing.Linear);
        }

        private static void IsScaleAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrGrid = bindable as CustomContentView;

            if ((bool)newValue)
            {
                var animation = new Animation();
                // Scale dips from 1 to 0.95 at the 750 ms midpoint and returns to 1 at 1500 ms,
                // repeating while IsScaleAnimation is true.
                animation.Add(0f, 0.5f, new Animation(v => mrGrid.Scale = v, 1, 0.95));
                animation.Add(0.5f, 1f, new Animation(v => mrGrid.Scale = v, 0.95, 1));
                animation.Commit(mrGrid, "CA1", 16, 1500, Easing.Linear, null, () => mrGrid.IsScaleAnimation);
            }
        }

        private static void IsFadeAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mrGrid = bindable as CustomContentView;

            if ((bool)newValue)
            {
                var animation = new Animation();
                // Opacity dips from 1 to 0.75 at 750 ms and returns to 1 at 1500 ms, repeating
                // while IsFadeAnimation is true.
                animation.Add(0f, 0.5f, new Animation(v => mrGrid.Opacity = v, 1, 0.75));
                animation.Add(0.5f, 1f, new Animation(v => mrGrid.Opacity = v, 0.75, 1));
                animation.Commit(mrGrid, "CA1", 16, 1500, Easing.Linear, null, () => mrGrid.IsFadeAnimation);
            }
        }
        #endregion
    }
}
