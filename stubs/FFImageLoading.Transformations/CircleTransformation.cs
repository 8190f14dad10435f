// Stand-in for FFImageLoading.Transformations.CircleTransformation (Xamarin.FFImageLoading.Transformations):
// marks a CachedImage's picture as cropped to a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
