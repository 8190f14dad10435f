// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage (Xamarin.FFImageLoading.Svg.Forms): a CachedImage whose
// source is an SVG file; the file is not rendered here.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
