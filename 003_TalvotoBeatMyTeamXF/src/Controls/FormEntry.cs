using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    /// <summary>
    /// The forms' text field; the phone's renderer draws it without the platform's underline.
    /// </summary>
    public class FormEntry : Entry
    {
    }
}
