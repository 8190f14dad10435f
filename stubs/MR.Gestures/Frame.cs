// Stand-in for MR.Gestures.Frame (MR.Gestures): a Xamarin.Forms Frame that reports touches. A tap raises Down,
// then Up, then runs TappedCommand.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MR.Gestures
{
    public class Frame : Xamarin.Forms.Frame
    {
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(Frame));

        public Frame()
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

        private void OnTapped()
        {
            Down?.Invoke(this, new DownUpEventArgs());
            Up?.Invoke(this, new DownUpEventArgs());
            Tap.Run(TappedCommand, null);
        }
    }
}
