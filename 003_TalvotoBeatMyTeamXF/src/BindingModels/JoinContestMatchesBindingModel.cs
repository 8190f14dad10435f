/*
 * Holds one row of a match timeline: either an event row with a player name on the home or away
 * side plus a minute, or a title row with both team names and the current time. IsTitle and IsEnd
 * have private setters, so the constructor that built a row fixes its kind.
 */
using System;
using Prism.Mvvm;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class JoinContestMatchesBindingModel : BindableBase
    {
        #region Fields
        bool _IsEnd;
        bool _IsTitle;
        string _Minute;
        string _CurrentTime;
        string _AwayTeamName;
        string _HomeTeamName;
        string _AwayPlayerName;
        string _HomePlayerName;

        /// <summary>
        /// The initial height comes from Converter.ToScreenHeight(7) but can be changed through
        /// HeightRequest.
        /// </summary>
        private double _heightRequest = Converter.ToScreenHeight(7);

        #endregion
        #region Propeterties
        public string Minute { get => _Minute; set => SetProperty(ref _Minute, value); }
        public bool IsTitle { get => _IsTitle; private set => SetProperty(ref _IsTitle, value); }
        public bool IsEnd { get => _IsEnd; private set => SetProperty(ref _IsEnd, value); }
        public double HeightRequest { get => _heightRequest; set => SetProperty(ref _heightRequest, value); }
        public string HomePlayerName { get => _HomePlayerName; set => SetProperty(ref _HomePlayerName, value); }
        public string AwayPlayerName { get => _AwayPlayerName; set => SetProperty(ref _AwayPlayerName, value); }
        public string AwayTeamName { get => _AwayTeamName; set => SetProperty(ref _AwayTeamName, value); }
        public string HomeTeamName { get => _HomeTeamName; set => SetProperty(ref _HomeTeamName, value); }
        public string CurrentTime { get => _CurrentTime; set => SetProperty(ref _CurrentTime, value); }
        #endregion
        #region Constructors
        /// <summary>
        /// Builds an event row; a type other than Home or Away sets neither player name, leaving
        /// only the minute and end flag.
        /// </summary>
        public JoinContestMatchesBindingModel(string playerName, string minute, MatchesType type, bool isEnd = false)
        {
            switch (type)
            {
                case MatchesType.Home:

                    HomePlayerName = playerName;
                    break;
                case MatchesType.Away:

                    AwayPlayerName = playerName;
                    break;
            }

            Minute = minute;
            IsEnd = isEnd;
        }
        /// <summary>
        /// Builds the title row; the player-name and minute fields stay null.
        /// </summary>
        public JoinContestMatchesBindingModel(string homeTeam, string awayTeam, string currentTime)
        {
            HomeTeamName = homeTeam;
            AwayTeamName = awayTeam;
            CurrentTime = currentTime;
            IsTitle = true;
        }
        #endregion
    }
}
