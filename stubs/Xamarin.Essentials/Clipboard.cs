// Stand-in for Xamarin.Essentials.Clipboard: the stand-in phone's clipboard holds the last text set
// (Text), and ClipboardContentChanged tells the phone stand-in when it changes.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static event EventHandler<EventArgs> ClipboardContentChanged;

        /// <summary>
        /// The text on the clipboard (null until something is copied).
        /// </summary>
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            ClipboardContentChanged?.Invoke(null, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
