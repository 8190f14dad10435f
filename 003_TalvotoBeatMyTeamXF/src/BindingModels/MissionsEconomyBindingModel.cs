/*
 * Holds the mission-skip figures shown to the player: total allowance, what remains, and a skip
 * cost with its currency. Two derived flags decide which skip popup is visible.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MissionsEconomyBindingModel: BindingModelBase
    {
        private int _skipAllowanceCount;
        private int _skipCost;
        private int _skipAllowanceLeft;
        private Currency _skipCostCurrency;
        private bool _displayPopup;

        #region Properties
        public int SkipAllowanceCount { 
            get => _skipAllowanceCount; 
            set => SetProperty(ref _skipAllowanceCount, value);
        }
        public int SkipCost
        {
            get => _skipCost;
            set => SetProperty(ref _skipCost, value);
        }
        public Currency SkipCostCurrency
        {
            get => _skipCostCurrency;
            set => SetProperty(ref _skipCostCurrency, value);
        }
        public int SkipAllowanceLeft
        {
            get => _skipAllowanceLeft;
            set => SetProperty(ref _skipAllowanceLeft, value);
        }
        public bool DisplayPopup
        {
            get => _displayPopup;
            set
            {
                SetProperty(ref _displayPopup, value);
                // DisplaySkip and DisplayCantSkip are only announced here, not when
                // SkipAllowanceLeft changes. A new allowance therefore reaches the view the next
                // time DisplayPopup is set.
                RaisePropertyChanged(nameof(DisplaySkip));
                RaisePropertyChanged(nameof(DisplayCantSkip));
            }
        }
        public bool DisplaySkip
        {
            // While the popup is shown, exactly one of the two flags is true. An allowance left of
            // 2 shows the skip option, while 0 or a negative value shows the cannot-skip one.
            // While the popup is hidden, both are false.
            get => _skipAllowanceLeft > 0 && DisplayPopup;
        }
        public bool DisplayCantSkip
        {
            get => _skipAllowanceLeft <= 0 && DisplayPopup;
        }
        #endregion

        public MissionsEconomyBindingModel() { }
    }
}
