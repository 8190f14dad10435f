/*
 * Declares one asynchronous, parameterless operation for handling a promotion.
 */
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IPromotionService
    {
        Task HandlePromotion();
    }
}
