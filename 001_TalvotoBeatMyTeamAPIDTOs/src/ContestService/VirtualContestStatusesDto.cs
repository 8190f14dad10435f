/*
 * Reports the lock, cooldown and daily-limit state of a virtual contest type, with today's join
 * count, prizes and duration. Two computed flags compare UnlockDate and DailyLimitEndDate with the
 * current UTC time.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using System;
using System.Collections.Generic;


namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class VirtualContestStatusesDto
    {
        public bool IsLocked { get; set; }
        public long ContestTypeId { get; set; }
        public int TodayJoinCount { get; set; }
        public TimeSpan CooldownTime { get; set; }
        public DateTime? UnlockDate { get; set; }
        public DateTime? LastJoinedUtc { get; set; }
        public DateTime? DailyLimitEndDate { get; set; }
        public List<VirtualContestPrizesDto> PrizeDtos { get; set; }
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// True only when UnlockDate is in the future and later than DailyLimitEndDate, or than any
        /// date if that is null. Example: unlock in ten minutes and daily limit end tomorrow gives
        /// false here and true for WaitingNextDay.
        /// </summary>
        public bool IsInCooldown =>
            UnlockDate.HasValue &&
            UnlockDate.Value > DateTime.UtcNow&&
            UnlockDate.Value > (DailyLimitEndDate ?? DateTime.MinValue);

        /// <summary>
        /// The mirror of IsInCooldown. Both comparisons are strict, so if both dates are equal and
        /// in the future, both flags are false.
        /// </summary>
        public bool WaitingNextDay =>
            DailyLimitEndDate.HasValue &&
            DailyLimitEndDate.Value > DateTime.UtcNow&&
            DailyLimitEndDate.Value > (UnlockDate ?? DateTime.MinValue);

         
    }

    public class VirtualContestPrizesDto
    {
        public int Amount { get; set; }
        public long PrizeTypeId { get; set; }
        public string PrizeName { get; set; }
    }
}
