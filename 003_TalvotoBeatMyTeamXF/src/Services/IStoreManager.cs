/*
 * Requests a rating, either with no arguments or with a given url string.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IStoreManager
    {
        void RequestRating();
        void RequestRating(string url);
    }
}
