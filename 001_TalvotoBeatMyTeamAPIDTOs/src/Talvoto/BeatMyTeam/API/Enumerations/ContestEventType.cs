/*
 * Numbers contest and match events. PlayerRedCard and PlayerYellowCard are other names for RedCard
 * (7) and YellowCard (5), while PlayerYellowToRedCard is a separate value, 12.
 */
namespace Talvoto.BeatMyTeam.API.Enumerations
{
    public enum ContestEventType
    {
        ContestStarted = 0,
        ContestFinished = 1,
        MatchStarted = 2,
        MatchFinished = 3,
        Goal = 4,
        YellowCard = 5,
        SecondYellowCard = 6,
        RedCard = 7,
        SubstitutionIn = 8,
        SubstitutionOut = 9,
        PlayerRedCard = RedCard,
        PlayerYellowCard = YellowCard,
        PlayerIn = 10,
        PlayerOut = 11,
        PlayerYellowToRedCard = 12
    }
}
