using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Controls
{
    /// <summary>
    /// A form field with a picture on its left, such as the e-mail or password sign.
    /// </summary>
    public class FormImageEntry : FormEntry
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(FormImageEntry));

        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
