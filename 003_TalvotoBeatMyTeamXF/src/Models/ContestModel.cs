/*
 * Carries the identifiers needed to enter a contest, with a static slot for the shared contest
 * binding model.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class ContestModel
    {
        public static ContestBindingModel ContestBindingModel { get; internal set; }

        /// <summary>
        /// Read from Settings on every access, so it follows whichever user is currently stored and
        /// is never kept here.
        /// </summary>
        public long UserId => Settings.UserInfo.Id;

        public bool Virtual { get; set; }

        public long ContestId { get; set; }

        public long CombinationId { get; set; }

        public long ContestTypeId { get; set; }
    }
}
