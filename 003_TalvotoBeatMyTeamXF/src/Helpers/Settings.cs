/*
 * Process-wide static state shared across pages. It holds the screen size in device units, the
 * current user's data, flags for which panels are collapsing or expanded and which popups or modes
 * are active, the rank, the phone memory, the notch size and a date culture. The values live only
 * in memory for the running process. Flags with internal setters can be written only from this
 * assembly, while the others are open to any caller.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Models;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Helpers
{
    public class Settings
    {
        /// <summary>
        /// These two fields are the base for every percentage conversion in Converter; while one is
        /// 0, every result based on it is 0.
        /// </summary>
        public static int ScreenWidth = 0;
        public static int ScreenHeight = 0;

        public static UserInfoDto UserInfo { get; set; }

        public static UserDetailsDto UserDetails { get; set; }

        public static bool IsMatchesCollapsing { get; internal set; } = false;

        public static bool IsMatchesExpanding { get; internal set; } = false;

        public static bool IsMatchesCollapsed { get; internal set; } = false;


        public static bool IsLeaderBoardCollapsing { get; internal set; } = false;

        public static bool IsBoosterCollapsing { get; internal set; } = false;

        public static bool IsPersonCollapsing { get; internal set; } = false;
        public static bool IsPromotion { get; internal set; } = false;
        public static bool IsFTUE { get; internal set; } = false;
        public static bool IsSpecialOffersPopup { get; internal set; } = false;
        public static bool IsLoginQuestion { get; internal set; } = false;
        public static bool IsDeck { get; internal set; } = false;

        public static bool IsCampaigns { get; internal set; } = false;
        public static long UserRank { get; internal set; } = 0;

        public static long PhoneMemory { get; set; } = 0;

        private static IFormatProvider _dateTimeCulture;

        /// <summary>
        /// Created on first read and then reused. It is fixed to en, so month names do not follow
        /// the device language.
        /// </summary>
        public static IFormatProvider DateTimeCulture
        {
            get
            {
                if (_dateTimeCulture == null)
                {
                    _dateTimeCulture = new CultureInfo("en");
                }
                return _dateTimeCulture;
            }
        }
        public static bool HasNotch { get; set; } = false;
        public static int NotchHeight { get; set; } = 0;

        public static bool IsCampaignsActive { get; internal set; } = false;
    }
}
