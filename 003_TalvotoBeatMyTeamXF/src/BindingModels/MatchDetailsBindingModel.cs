/*
 * Holds the data for one match's detail view: team names, the score as text, a loading flag, the
 * list of event entries and two row heights. The heights are computed once in the constructor from
 * the screen width.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MatchDetailsBindingModel : BindingModelBase 
    {
        private bool _isLoading;
        private string _homeTeam;
        private string _awayTeam;
        private string _awayTeamScore;
        private string _homeTeamScore;
        private List<MatchDetailBindingModel> _matchDetails;
        private double _headerBarRowHeight;
        private double _bottomBarRowHeight;

        /// <summary>
        /// A plain List raises no collection change notifications, so a bound view sees new entries
        /// only when a whole new list is assigned through this setter.
        /// </summary>
        public List<MatchDetailBindingModel> MatchDetails
        {
            get => _matchDetails; set
            {
                SetProperty(ref _matchDetails, value);
            }
        }
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        public string HomeTeam { get => _homeTeam; set => SetProperty(ref _homeTeam, value); }
        public string AwayTeam { get => _awayTeam; set => SetProperty(ref _awayTeam, value); }

        public string HomeTeamScore { get => _homeTeamScore; set => SetProperty(ref _homeTeamScore, value); }
        public string AwayTeamScore { get => _awayTeamScore; set => SetProperty(ref _awayTeamScore, value); }
        public double HeaderBarRowHeight { get => _headerBarRowHeight; set => SetProperty(ref _headerBarRowHeight, value); }
        public double BottomBarRowHeight { get => _bottomBarRowHeight; set => SetProperty(ref _bottomBarRowHeight, value); }

        /// <summary>
        /// Row heights come from Converter.ToScreenWidth, with 10 for the header bar and 3 for the
        /// bottom bar; nothing here recomputes them later.
        /// </summary>
        public MatchDetailsBindingModel()
        {
            HeaderBarRowHeight = Converter.ToScreenWidth(10);
            BottomBarRowHeight = Converter.ToScreenWidth(03);
        }
    }
}
