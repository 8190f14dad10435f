/*
 * Gives fixed numbers to how a notification is delivered, what it is about, and the state of a
 * joined combination.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums
{
    /// <summary>
    /// Bell is 0, the default value. NotificationBell and ModalNotification are second names for
    /// Bell and Modal.
    /// </summary>
    public enum NotificationCallType { Bell = 0, Modal = 1, Push = 2, NotificationBell = Bell, ModalNotification = Modal }

    /// <summary>
    /// Demote and Demotion both equal UserDemoted (5). JoinedForFree resumes the numbering at 21
    /// after them.
    /// </summary>
    public enum NotificationType
    {
        ContestStarted = 1,
        ContestEnded = 2,
        ContestWon = 3,
        UserPromoted = 4,
        UserDemoted = 5,
        Goal = 6,
        PackAwarded = 7,
        SentByAdmin = 8,
        MedalWon = 9,
        TenGoalPack = 10,
        OfferAvailable = 11,
        BundleAvailable = 12,
        PromotionAvailable = 13,
        DeckCardGoal = 14,
        FavCompetitionWarning = 15,
        DeckCardYellowCard = 16,
        DeckCardRedCard = 17,
        TrainingWon = 18,
        NftClaimed = 19,
        NftGifted = 20,
        Demote = UserDemoted,
        Demotion = UserDemoted,
        JoinedForFree = 21,
        NewsNotification = 22
    }

    public enum JoinedCombinationStatusesDto
    {
        Scheduled = 1,
        Started = 2,
        Ended = 3,
        EndedWithUnclaimedMedalPrizes = 4,
        Upcoming = 5,
        Finished = 6,
        Won = 7
    }
}
