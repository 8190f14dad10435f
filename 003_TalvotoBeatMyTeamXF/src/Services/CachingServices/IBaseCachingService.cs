/*
 * Declares the one operation that several cache contracts share: clearing everything
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IBaseCachingService
    {
        Task ClearAll();
    }
}
