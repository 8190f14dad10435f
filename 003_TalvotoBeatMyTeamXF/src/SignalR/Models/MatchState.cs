/*
 * Deserialized from "MatchInfoChanged", then cached and rebroadcast by MatchHub. The minute is
 * kept as text, and optaId may be null.
 */
namespace Talvoto.BeatMyTeam.XF.SignalR.Models
{
    public class MatchState
    {
        public long matchId { get; set; }
        public long? optaId { get; set; }
        public long homeTeamScore { get; set; }
        public long awayTeamScore { get; set; }
        public string minute { get; set; }
        public MatchPeriod matchPeriodId { get; set; }
        public long homeTeamId { get; set; }
        public long awayTeamId { get; set; }
    }
}
