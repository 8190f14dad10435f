/*
 * Backs a winnings-claim screen with the prizes to show, a multiplier, whether ads are available
 * and the related ContestRequestId.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ClaimWinningsBindingModel : BindingModelBase
    {
        private bool _isAdsAvailable;
        public bool IsAdsAvailable
        {
            get => _isAdsAvailable;
            set => SetProperty(ref _isAdsAvailable, value);
        }

        private double _repeatableStackSpacing;
        public double RepeatableStackSpacing
        {
            get => _repeatableStackSpacing;
            set => SetProperty(ref _repeatableStackSpacing, value);
        }

        private ObservableCollection<PrizeBindingModel> _prizes;
        public ObservableCollection<PrizeBindingModel> Prizes
        {
            get => _prizes;
            set => SetProperty(ref _prizes, value);
        }

        private int _multiplier;
        public int Multiplier
        {
            get => _multiplier;
            set => SetProperty(ref _multiplier, value);
        }

        /// <summary>
        /// Can only be set from inside this assembly and does not go through SetProperty.
        /// </summary>
        public long ContestRequestId { get; internal set; }

        public ClaimWinningsBindingModel()
        {
            // Spacing is whatever Converter.ToScreenHeight returns for 1, computed once when the
            // model is created.
            RepeatableStackSpacing = Converter.ToScreenHeight(1);
        }
    }
}
