/*
 * Holds the sound effects, music and FTUE step settings that UserProfileService serializes.
 */
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class UserSettingsModel
    {
        public bool IsSFx { get; set; }
        public bool IsMusic { get; set; }
        public FTUESteps FTUEStep { get; set; }
    }
}
