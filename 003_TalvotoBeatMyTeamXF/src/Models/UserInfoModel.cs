/*
 * Builds a display model for the current user from a UserInfoDto. Division name, level and images
 * come from DivisionConverter, and the next-division label has its first word translated. Get
 * leaves the identity, token, culture and provider fields at their defaults.
 */
using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.Ioc;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class UserInfoModel
    { 
        public long UserId { get; set; }
        public string Name { get; set; }
        public string Culture { get; set; }
        public string Image { get; set; }
        public long Provider { get; set; }
        public string AppToken { get; set; }
        public long DivisionId { get; set; }
        public UserType UserType { get; set; }
        public string AccessToken { get; set; }
        public string DivisionName { get; set; }
        /// <summary>
        /// The setter is private, so within this class only Get assigns it, from the
        /// DivisionConverter result.
        /// </summary>
        public string Level { get; private set; }
        public FtueStatus FtueStatus { get; set; }
        public bool UnclaimedWinnings { get; set; }
        public string ApplicationUserId { get; set; }
        public string UserDivisionImage { get; set; }
        public string NextDivisionLevel { get; set; }
        public string UserDivisionImageShadow { get; set; }
        public int? NextPromotionGoalRequirement { get; set; }
        public int? NextPromotionMedalRequirement { get; set; }
        public List<LoginProvider> LinkedLoginProviders { get; set; }


        /// <summary>
        /// user must not be null, because its members are read directly.
        /// </summary>
        public static UserInfoModel Get(UserInfoDto user)
        {
            var division = new DivisionConverter().Get(user.LeagueLevel, user.DivisionLevel);

            // Starts with the raw server text, which is kept if the split below fails.
            string nextDivisionLevel = user.NextDivisionLevel;
            // Splits at the first space, translates the first word and keeps the rest. For "Gold
            // 3" the space is at index 4, giving Translations.Get("Gold") and the substring from
            // index 5 with length 6 − 4 − 1 = 1, which is "3". A null value or one without a space
            // throws, because IndexOf returns −1 and Substring(0, −1) is out of range.
            try
            {
                var level = Translations.Get(user.NextDivisionLevel.Substring(0, user.NextDivisionLevel.IndexOf(" ")));
                var division_no = user.NextDivisionLevel.Substring(user.NextDivisionLevel.IndexOf(" ") + 1, user.NextDivisionLevel.Length - user.NextDivisionLevel.IndexOf(" ") - 1);
                nextDivisionLevel = $"{level} {division_no}";
            }
            catch (Exception ex)
            {
                // The telemetry service is resolved from the Prism container only when parsing
                // fails; the exception is reported and the untranslated label is kept.
                var _telemetryService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                _telemetryService.TrackException(ex, null);
            }
            return new UserInfoModel
            {
                Name = user.Name,
                Image = user.ImageUrl,
                Level = division.Level,
                DivisionId = user.DivisionId,
                FtueStatus = user.FtueStatus,
                DivisionName = division.Name,
                UserDivisionImage = division.Image,
                UnclaimedWinnings = user.UnclaimedWinnings,
                NextDivisionLevel = nextDivisionLevel,
                UserDivisionImageShadow = division.ImageShadow, 
                NextPromotionGoalRequirement = user.NextPromotionGoalRequirement,
                NextPromotionMedalRequirement = user.NextPromotionMedalRequirement
            };
        }
    }
}
