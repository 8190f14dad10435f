// Stand-in for FFImageLoading.Work.ITransformation (Xamarin.FFImageLoading): what CachedImage.Transformations
// holds; the transformations themselves are in FFImageLoading.Transformations.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
