/*
 * Holds the state for choosing a favorite competition: the list offered, a flag that starts out
 * true, and the chosen competition's id.
 */
using System.Collections.Generic;
using Talvoto.BeatMyTeam.XF.BindingModels;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ChangeFavoriteCompetitionBindingModel : BindingModelBase
    {
        #region Fields

        List<FavoriteCompetitionBindingModel> _favoriteCompetitionList;
        bool _IsChangeDisable;

        #endregion

        #region Properties 

        public List<FavoriteCompetitionBindingModel> FavoriteCompetitionList
        {
            get { return _favoriteCompetitionList; }
            set { SetProperty(ref _favoriteCompetitionList, value); }
        }

        public bool IsChangeDisable
        {
            get { return _IsChangeDisable; }
            set { SetProperty(ref _IsChangeDisable, value); }
        }

        /// <summary>
        /// Plain auto-property, so unlike the other two it does not go through SetProperty, and
        /// only code in the same assembly can set it.
        /// </summary>
        public long FavoriteCompetitionId { get; internal set; }

        #endregion

        #region ctor 

        public ChangeFavoriteCompetitionBindingModel()
        {
            // Assigned through the property, so the flag's first value passes through SetProperty
            // like any later change.
            IsChangeDisable = true;
        }

        #endregion
    }
}
