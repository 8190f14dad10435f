// Part of the MR.Gestures stand-in: the tap that the gesture elements take through a TapGestureRecognizer in
// their GestureRecognizers, so whatever taps Xamarin.Forms views (the phone stand-in calls
// TapGestureRecognizer.SendTapped) taps them too.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MR.Gestures
{
    internal static class Tap
    {
        internal static void Attach(View view, Action onTapped)
        {
            var recognizer = new TapGestureRecognizer();
            recognizer.Tapped += (sender, e) => onTapped();
            view.GestureRecognizers.Add(recognizer);
        }

        internal static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
