/*
 * Press feedback for buttons: shrinks a view to 93 percent over 100 ms, then brings it back to
 * full size over another 100 ms.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Helpers
{
    public class UI
    {
        /// <summary>
        /// Anything that is not a VisualElement, null included, returns at once. Awaiting each
        /// ScaleTo in turn makes the shrink finish before the restore starts.
        /// </summary>
        public static async Task ButtonAnimation(object control)
        {
            var view = control as VisualElement;
            if (view == null)
                return;

            await view.ScaleTo(0.93, 100, Easing.CubicInOut);
            await view.ScaleTo(1, 100, Easing.CubicInOut);
        }
    }
}
