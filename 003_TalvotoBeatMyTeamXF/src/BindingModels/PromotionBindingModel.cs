/*
 * Groups a promotion's prizes and unlocks as lists of PrizeBindingModel, plus a spacing value for
 * laying them out in a repeated stack.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PromotionBindingModel : BindingModelBase
    {
        #region Members

        private List<PrizeBindingModel> _prizes;
        private double _repeatableStackSpacing;
        private List<PrizeBindingModel> _unlocks;

        public double RepeatableStackSpacing
        {
            set => SetProperty(ref _repeatableStackSpacing, value);
            get => _repeatableStackSpacing;
        }

        /// <summary>
        /// A List rather than an ObservableCollection, so adding or removing items raises no
        /// collection change; only assigning a new list passes through SetProperty. Both lists
        /// start null.
        /// </summary>
        public List<PrizeBindingModel> Unlocks
        {
            set => SetProperty(ref _unlocks, value);
            get => _unlocks;
        }

        public List<PrizeBindingModel> Prizes
        {
            set => SetProperty(ref _prizes, value);
            get => _prizes;
        }

        #endregion

        public PromotionBindingModel()
        {
            // The spacing comes from Converter instead of a fixed unit count, so it follows the
            // screen height.
            RepeatableStackSpacing = Converter.ToScreenHeight(1);
        }
    }
}
