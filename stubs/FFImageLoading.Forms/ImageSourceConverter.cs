// Stand-in for FFImageLoading.Forms.ImageSourceConverter (Xamarin.FFImageLoading.Forms): turns the text of an
// image source (a bundled file name such as "icon.svg", or an http(s) address) into an ImageSource.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            if (Uri.TryCreate(value, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }

            return ImageSource.FromFile(value);
        }
    }
}
