/*
 * Wraps the contest REST service. It joins a contest, saves its deck, and reads contest request
 * maps, extended maps, scored decks and event lists. It also charges for a line-up change and runs
 * virtual contests per combination. Each method builds its address from the RestContestUrl format
 * string and delegates to the ServiceBase GET, POST or PUT helpers, and the model arguments are
 * posted unchecked.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class ContestService : ServiceBase, IContestService
    {
        public ContestService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<ContestDeckDto>> GetContestDeckWithScores(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/deck/{contestRequestId}"));
            // Requests the collection through GetAsync with an IEnumerable type argument, like
            // most list reads in this class; only ContestEvents uses GetListAsync.
            return await GetAsync<IEnumerable<ContestDeckDto>>(url);
        }

        public async Task<ContestRequestExtendedMap> Join(object model)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/Join"));
            // model is typed as object, so any payload shape is posted as it is, and the response
            // is read as an extended map.
            return await PostAsync<ContestRequestExtendedMap>(url, model);
        }

        public async Task<IEnumerable<VirtualContestStatusesDto>> GetVirtuals(long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/virtual/status/{userId}"));
            return await GetAsync<IEnumerable<VirtualContestStatusesDto>>(url);
        }

        public async Task<bool> GetVirtualStatus(long userId, long contestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/virtual/status/{userId}/{contestId}"));
            // This bool is read from the response body by GetAsync<bool>. By contrast, the run and
            // start calls below take their bool from the non-generic PostAsync.
            return await GetAsync<bool>(url);
        }

        public async Task<VirtualContestEventsDto> GetVirtualContestEvents(long combinationId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/virtual/events/combination/{combinationId}"));
            return await GetAsync<VirtualContestEventsDto>(url);
        }

        public async Task<bool> RunVirtual(long combinationId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/virtual/run/combination/{combinationId}"));
            // Run and start use separate routes for the same combination id, and neither posts a
            // body.
            return await PostAsync(url, null);
        }

        public async Task<bool> StartVirtual(long combinationId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/virtual/start/combination/{combinationId}"));
            return await PostAsync(url, null);
        }

        public async Task<ContestRequestMap> SaveDeck(object model)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/SetDeckPersons"));
            return await PostAsync<ContestRequestMap>(url, model);
        }

        public async Task<IEnumerable<ScheduledCombinationDto>> GameDay(long gameDayId, long userId)
        {
            // userId comes before gameDayId in the path, which is the reverse of the parameter
            // order. For example, GameDay(3, 8) requests Contest/ScheduledCombinations/8/3.
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/ScheduledCombinations/{userId}/{gameDayId}"));
            return await GetAsync<IEnumerable<ScheduledCombinationDto>>(url);
        }

        public async Task<ContestRequestMap> Get(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/map/contestrequest/{contestRequestId}"));
            return await GetAsync<ContestRequestMap>(url);
        }

        public async Task<ContestRequestExtendedMap> GetExtended(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/extendedmap/contestrequest/{contestRequestId}"));
            return await GetAsync<ContestRequestExtendedMap>(url);
        }

        public async Task<ContestRequestMap> GetEvents(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/Events/ContestRequest/{contestRequestId}"));
            // GetEvents and ContestEvents call the same route but ask for different result types:
            // a single map here and a list of events below.
            return await GetAsync<ContestRequestMap>(url);
        }

        public async Task<IEnumerable<ContestEventsDto>> ContestEvents(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/Events/ContestRequest/{contestRequestId}"));
            return await GetListAsync<ContestEventsDto>(url);
        }

        public async Task<int> GetEditCost(long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/GetEditCost/contestrequest/{contestRequestId}"));
            return await GetAsync<int>(url);
        }

        public async Task<bool> ChargeLineUpChange(long userId, long contestRequestId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/Charge/User/{userId}/ContestRequest/{contestRequestId}"));
            // The charge is sent as a PUT with no body, and both ids travel in the path.
            return await PutAsync(url, null);
        }

        public async Task<IEnumerable<ScheduledCombinationDto>> GetScheduledCominations(long userId)
        {
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl, $"Contest/ScheduledCombinations/{userId}"));
            return await GetAsync<IEnumerable<ScheduledCombinationDto>>(url);
        }

        public async Task<IEnumerable<ContestRequestExtendedMap>> GetExtended(long userId, DateTime timeStamp)
        {
            // The timestamp is converted to UTC and formatted with a fixed pattern under the
            // English culture, so separators do not follow the device culture. T and Z are literal
            // characters in the pattern, so a moment at 14:05:09.123 UTC is sent ending in
            // T14:05:09.123Z.
            var url = new Uri(string.Format(_serviceConfig.RestContestUrl,
                $"Contest/updatedextendedmaps/user/{userId}/lastupdated?timeStamp={timeStamp.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ",
                    new CultureInfo("en"))}"));

            return await GetAsync<IEnumerable<ContestRequestExtendedMap>>(url);
        }
    }
}
