/*
 * Contract for setting up SignalR connections per user or for lists of combination and contest
 * ids. StartConnection takes a nullable combination id and an optional contest id that defaults to
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface ISignalRService
    {
        Task SetUserBasedConnections();
        Task SetCombinationBasedConnections(IList<long> combinationIds, IList<long> contestIds);

        Task StartConnection(long? combinationId, long? contestId = null);
    }
}
