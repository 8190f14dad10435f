// Stand-in for FFImageLoading.Transformations.TintTransformation (Xamarin.FFImageLoading.Transformations):
// marks a CachedImage's picture as tinted with a colour given as hex text ("#c3bded").
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }

        /// <summary>Paints every visible pixel in the colour instead of blending it in.</summary>
        public bool EnableSolidColor { get; set; }
    }
}
