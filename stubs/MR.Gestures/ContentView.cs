// Stand-in for MR.Gestures.ContentView (MR.Gestures): a Xamarin.Forms ContentView that reports touches. A tap raises Down,
// then Up, then runs TappedCommand with TappedCommandParameter.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MR.Gestures
{
    /// <summary>
    /// Taps arrive through an attached tap recognizer; unlike MR.Gestures, which raises Down on
    /// touch and Up on lift, this stub raises both after a finished tap, just before TappedCommand.
    /// </summary>
    public class ContentView : Xamarin.Forms.ContentView
    {
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(ContentView));

        public static readonly BindableProperty TappedCommandParameterProperty =
            BindableProperty.Create(nameof(TappedCommandParameter), typeof(object), typeof(ContentView));

        /// <summary>
        /// Stored only: this stub has no Tapping, Down or Up command to pass it to.
        /// </summary>
        public static readonly BindableProperty TappingCommandParameterProperty =
            BindableProperty.Create(nameof(TappingCommandParameter), typeof(object), typeof(ContentView));

        public static readonly BindableProperty DownCommandParameterProperty =
            BindableProperty.Create(nameof(DownCommandParameter), typeof(object), typeof(ContentView));

        public static readonly BindableProperty UpCommandParameterProperty =
            BindableProperty.Create(nameof(UpCommandParameter), typeof(object), typeof(ContentView));

        public ContentView()
        {
            Tap.Attach(this, OnTapped);
        }

        public event EventHandler<DownUpEventArgs> Down;

        public event EventHandler<DownUpEventArgs> Up;

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        public object TappedCommandParameter
        {
            get => GetValue(TappedCommandParameterProperty);
            set => SetValue(TappedCommandParameterProperty, value);
        }

        /// <summary>Parameter of the command run while a touch is held.</summary>
        public object TappingCommandParameter
        {
            get => GetValue(TappingCommandParameterProperty);
            set => SetValue(TappingCommandParameterProperty, value);
        }

        /// <summary>Parameter of the command run when a finger goes down.</summary>
        public object DownCommandParameter
        {
            get => GetValue(DownCommandParameterProperty);
            set => SetValue(DownCommandParameterProperty, value);
        }

        /// <summary>Parameter of the command run when a finger is lifted.</summary>
        public object UpCommandParameter
        {
            get => GetValue(UpCommandParameterProperty);
            set => SetValue(UpCommandParameterProperty, value);
        }

        private void OnTapped()
        {
            Down?.Invoke(this, new DownUpEventArgs());
            Up?.Invoke(this, new DownUpEventArgs());
            Tap.Run(TappedCommand, TappedCommandParameter);
        }
    }
}
