// Stand-in for FFImageLoading.Transformations.GrayscaleTransformation (Xamarin.FFImageLoading.Transformations):
// marks a CachedImage's picture as shown in shades of grey.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class GrayscaleTransformation : ITransformation
    {
    }
}
