// Stand-in for MR.Gestures.BoxView (MR.Gestures): a Xamarin.Forms BoxView whose tap runs TappedCommand.
using System.Windows.Input;
using Xamarin.Forms;

namespace MR.Gestures
{
    /// <summary>
    /// The constructor hands Tap a callback that gives Tap.Run TappedCommand and a null parameter.
    /// </summary>
    public class BoxView : Xamarin.Forms.BoxView
    {
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(BoxView));

        public BoxView()
        {
            Tap.Attach(this, () => Tap.Run(TappedCommand, null));
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }
    }
}
