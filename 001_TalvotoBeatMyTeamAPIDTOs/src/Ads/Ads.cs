/*
 * Defines the ad-related data exchanged by the API. AdType names each kind of ad. AdDto describes
 * one ad, including its daily cap and its remaining requests. CreateAdRequestDto carries a user's
 * request for an ad, and AdResponse reports an AdRequestStatus along with a message and a string
 * payload. The remaining classes hold the results of particular ad kinds, such as contest prizes
 * or cards added to a pack. All of them are plain property bags with no logic.
 */
using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.API.DTOs.Ads
{
    /// <summary>
    /// Several members are second names for an earlier value; for example, PackCardIncrease and
    /// PackCardsIncrease are both 2, so they compare equal and Enum.Parse accepts either name. No
    /// member is 0, so an unset AdType property holds a value with no name.
    /// </summary>
    public enum AdType
    {
        ContestRewardBoost = 1,
        PackCardsIncrease = 2,
        PackCardIncrease = PackCardsIncrease,
        TrainingCooldownSkip = 3,
        TrainingCooldown = TrainingCooldownSkip,
        PackOpeningTimerSkip = 4,
        NewcomersSpecial = 5,
        FreeDiamonds = 6,
        Diamonds = FreeDiamonds,
        FreeCoins = 7,
        Coins = FreeCoins,
        FreeActiveMissionRefresh = 8,
        FreeRerollinCardGame = 9,
        FreePackOpeningTimerSkip = 10,
        Multiplier = 11,
        PackOpeningCooldown = 12,
        FreePackOpeningCooldown = 13,
        PackOpeningInstant = 14,
        BoosterOpeningTimerSkip = 15,
        Opening_Pack = 16,
        MinigameMission = 17,
        VContestOpenContest = 18,
        Video = 19
    }
    /// <summary>
    /// Success is another name for Completed (1). Init is 0, which is the value Status holds on a
    /// new AdResponse until it is set.
    /// </summary>
    public enum AdRequestStatus
    {
        Init = 0,
        Completed = 1,
        Failed = 2,
        Success = Completed
    }
    public class AdDto
    {
        public long AdId { get; set; }
        public AdType AdType { get; set; }
        public int? Multiplier { get; set; }
        public int? Amount { get; set; }
        public int DailyCap { get; set; }
        public int RemainingRequests { get; set; }
        public DateTime Date { get; set; }
    }
    public class CreateAdRequestDto
    {
        public long UserId { get; set; }
        public long AdId { get; set; }
        public string ExternalAdId { get; set; }
        public long AdReferanceId { get; set; }
    }

    public class FreeActiveMissionRefreshResponse
    {
        public long UserMissionId { get; set; }

    }
    public class AdResponse
    {
        public AdRequestStatus Status { get; set; }
        public string Message { get; set; }
        public long AdId { get; set; }
        public AdType AdType { get; set; }
        public string Payload { get; set; }
    }
    public class ContestRewardMultiplierResponse
    {
        public long ContestRequestId { get; set; }
        public List<PrizeWinningResultDto> Prizes { get; set; }
    }
    public class FreeCurrencyResponse
    {
        public long CurrencyPackId { get; set; }
        public long CurrencyTypeId { get; set; }
        public int Amount { get; set; }
    }
    public class PackCardsIncreaseResponse
    {
        public long PackId { get; set; }
        public List<CardDto> Cards { get; set; }
    }

    public class PackOpeningTimerSkipResponse
    {
        public long PackId { get; set; }
        public bool IsFreePack { get; set; }
    }

    public class TrainingCooldownSkipResponse
    {
        public long ContestTypeId { get; set; }
    }
}
