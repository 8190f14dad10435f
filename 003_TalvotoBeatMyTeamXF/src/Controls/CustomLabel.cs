/*
 * Fades a label's text out and back in when its custom text changes, if OnChangeAnimation is true.
 * The change callback moves the work onto the main thread. It awaits a 250 ms fade to transparent,
 * assigns the new string to Text, then awaits a 250 ms fade back to opaque; with the flag false,
 * only the assignment runs.
 */
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomLabel : Label
    {
        #region Bindable Properties
        public static readonly BindableProperty OnChangeAnimationProperty = BindableProperty.Create(
            nameof(OnChangeAnimation),
            typeof(bool),
            typeof(CustomLabel),
            false,
            BindingMode.TwoWay,
            propertyChanged: OnChangeAnimationPropertyChanged);

        public static readonly BindableProperty CustomTextProperty = BindableProperty.Create(
            nameof(CustomText),
            typeof(string),
            typeof(CustomLabel),
            null,
            BindingMode.TwoWay,
            propertyChanged: CustomTextPropertyChanged);
        #endregion

        #region Properties
        public string CustomText
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool OnChangeAnimation
        {
            get => (bool)GetValue(OnChangeAnimationProperty);
            set => SetValue(OnChangeAnimationProperty, value);
        }
        #endregion

        #region Event Methods
        private static void OnChangeAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        private static void CustomTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var lbl = bindable as CustomLabel;
            // Marshalling to the main thread lets the fades and the Text assignment run on the UI
            // thread, whichever thread set the property.
            Device.BeginInvokeOnMainThread(async() => {
                // The flag is checked separately before and after the assignment, so a change to
                // it during the fade-out can skip or add the fade-in.
                if (lbl.OnChangeAnimation)
                {
                    await lbl.FadeTo(0, 250, Easing.Linear);
                }
                // The new value is cast with as, so anything other than a string sets Text to
                // null.
                lbl.Text = newValue as string;
                if (lbl.OnChangeAnimation)
                {
                    await lbl.FadeTo(1, 250, Easing.Linear);
                }
            });
        }
        #endregion
    }
}
