/*
 * Holds a list of match rows with a loading flag and the contest data behind them: the extended
 * contest map, the combination id and name, and the competition area.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MatchesBindingModel : BindingModelBase
    {
        private ObservableCollection<MatchBindingModel> _matches;
        private bool _IsLoading;
        private string _CombinationName;
        private string _CompetitionArea;

        /// <summary>
        /// Matches is created empty on first read, so readers never get null, even after null is
        /// assigned.
        /// </summary>
        public ObservableCollection<MatchBindingModel> Matches { get => _matches ?? (_matches = new ObservableCollection<MatchBindingModel>()); set => SetProperty(ref _matches, value); }
        public bool IsLoading { get => _IsLoading; set => SetProperty(ref _IsLoading, value); }
        /// <summary>
        /// ContestExtendedMap and CombinationId are plain auto-properties, so assigning them does
        /// not go through SetProperty.
        /// </summary>
        public ContestRequestExtendedMap? ContestExtendedMap { get; internal set; }
        public string CombinationName { get => _CombinationName; set => SetProperty(ref _CombinationName, value); }
        public string CompetitionArea { get => _CompetitionArea; set => SetProperty(ref _CompetitionArea, value); }
        public long CombinationId { get; internal set; }
    }
}
