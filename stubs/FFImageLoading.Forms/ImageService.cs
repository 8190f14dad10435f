// Stand-in for FFImageLoading.ImageService (Xamarin.FFImageLoading): the preload of bundled images at start.
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>A load of an image compiled into the app package, by resource name.</summary>
        public TaskParameter LoadCompiledResource(string resourceName)
        {
            return new TaskParameter();
        }
    }
}
