// Stand-in for FFImageLoading.Work.TaskParameter (Xamarin.FFImageLoading): one image load. Nothing is decoded
// or cached off the phone, so a preload has nothing to wait for and completes at once.
using System.Threading.Tasks;

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        internal TaskParameter()
        {
        }

        /// <summary>Loads the image into the cache without showing it.</summary>
        public Task PreloadAsync()
        {
            return Task.CompletedTask;
        }
    }
}
