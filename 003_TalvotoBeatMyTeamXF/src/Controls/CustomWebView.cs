/*
 * A WebView subclass that adds no members or behavior.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    public class CustomWebView : WebView
    {
        #region Constructor
        public CustomWebView() { }
        #endregion
    }
}
