/*
 * Declares starting a quick training for a combination and user at a request status, answering its
 * virtual contest events, plus Dispose.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;

namespace Talvoto.BeatMyTeam.XF.Interfaces
{
    public interface IQuickTrainingProcessorService
    {
        Task<List<VirtualContestEventModel>> Initiate(long combinationId, long userId, QuickTrainingRequestStatus trainingRequestStatus);
        void Dispose();
    }
}
