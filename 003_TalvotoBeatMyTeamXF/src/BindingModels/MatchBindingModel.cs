/*
 * Holds the bindable state of one match row in a match list. It covers team names and ids, the
 * score as text, kick-off time and date, and the live minute. It also holds display values derived
 * from the status and a log of match events with the newest entry first. One constructor builds a
 * row from a contest match entry. The other builds it from a match record plus an optional event
 * list and contest map, folding paired substitution events into single log entries. Live changes
 * arrive through Update, the Status setter derives colours, image, flags and caption, and changes
 * to the log recolour the minute until Dispose detaches that listener.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MatchBindingModel : BindingModelBase, IDisposable
    {
        private bool _isLoading;
        private string _minute;
        private string _date;
        private long _homeTeamId;
        private long _awayTeamId;
        private string _homeTeam;
        private string _awayTeam;
        private string _awayTeamScore;
        private double _heightRequest;
        private string _homeTeamScore;
        private int _repeatableWrapLayoutUniformColumns;
        private MatchStatus _status;
        private string _time;
        private bool _isCollapse;
        private bool _IsScheduled;
        private bool _IsRunning;
        private bool _IsEnded;
        private string _StatusText;
        private double _StatusFontSize;
        private bool _IsHide;
        private string _scoreColour;
        private string _backgroundImage;
        private ObservableCollection<MatchDetailBindingModel> _matchesHomeDetails;

        /// <summary>
        /// Setting a status recomputes every dependent display value in one place; ScoreColour is
        /// reset to its default before the Finished branch may override it, so a row moving away
        /// from Finished gets the default colour back.
        /// </summary>
        public MatchStatus Status
        {
            get => _status; set
            {
                SetProperty(ref _status, value);
                ScoreColour = "#97ff00";
                IsRunning = value == MatchStatus.Running;
                IsScheduled = value == MatchStatus.Scheduled;
                BackgroundImage = IsRunning ? "matches_header_active_bg" : "matches_header_bg";

                if (value == MatchStatus.Finished)
                {
                    ScoreColour = "#daa500";
                    StatusFontSize = Converter.FontSize(Extensions.FontSizeType.Small);
                }
                else if (value == MatchStatus.Postponed)
                {
                    // Postponed, canceled and suspended matches also get IsScheduled set to true,
                    // so they use the scheduled layout even though their status is not Scheduled.
                    IsScheduled = true;
                    StatusFontSize = Converter.FontSize(Extensions.FontSizeType.XSmall);
                }
                else if (value == MatchStatus.Canceled)
                {
                    IsScheduled = true;
                    StatusFontSize = Converter.FontSize(Extensions.FontSizeType.XSmall);
                }
                else if (value == MatchStatus.Suspended)
                {
                    IsScheduled = true;
                    StatusFontSize = Converter.FontSize(Extensions.FontSizeType.XSmall);
                }

                // The four terminal statuses mark the match ended and take their caption from
                // Translations, keyed by the upper-cased enum name; for example, Canceled looks up
                // "CANCELED". For any other status, StatusText keeps whatever it held before.
                if (value == MatchStatus.Finished || value == MatchStatus.Suspended || value == MatchStatus.Canceled || value == MatchStatus.Postponed)
                {
                    IsEnded = true;
                    StatusText = Translations.Get(value.ToString().ToUpper());
                }
                else
                {
                    IsEnded = false;
                }
            }
        }

        public string BackgroundImage { get => _backgroundImage; set => SetProperty(ref _backgroundImage, value); }
        public string Time { get => _time; set => SetProperty(ref _time, value); }
        public string Minute { get => _minute; set => SetProperty(ref _minute, value); }
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        public string Date { get => _date; set => SetProperty(ref _date, value); }
        public long HomeTeamId { get => _homeTeamId; set => SetProperty(ref _homeTeamId, value); }
        public long AwayTeamId { get => _awayTeamId; set => SetProperty(ref _awayTeamId, value); }
        public bool IsScheduled { get => _IsScheduled; set => SetProperty(ref _IsScheduled, value); }
        public bool IsEnded { get => _IsEnded; set => SetProperty(ref _IsEnded, value); }
        public bool IsRunning { get => _IsRunning; set => SetProperty(ref _IsRunning, value); }
        public string HomeTeam { get => _homeTeam; set => SetProperty(ref _homeTeam, value); }
        public string AwayTeam { get => _awayTeam; set => SetProperty(ref _awayTeam, value); }
        public double HeightRequest { get => _heightRequest; set => SetProperty(ref _heightRequest, value); }
        public string StatusText { get => _StatusText; set => SetProperty(ref _StatusText, value); }
        public string ScoreColour { get => _scoreColour; set => SetProperty(ref _scoreColour, value); }

        public string HomeTeamScore { get => _homeTeamScore; set => SetProperty(ref _homeTeamScore, value); }
        public string AwayTeamScore { get => _awayTeamScore; set => SetProperty(ref _awayTeamScore, value); }
        public bool IsCollapse { get => _isCollapse; set => SetProperty(ref _isCollapse, value); }
        public int RepeatableWrapLayoutUniformColumns { get => _repeatableWrapLayoutUniformColumns; set => SetProperty(ref _repeatableWrapLayoutUniformColumns, value); }

        public ObservableCollection<MatchDetailBindingModel> MatchesDetails { get => _matchesHomeDetails; set => SetProperty(ref _matchesHomeDetails, value); }
        public double StatusFontSize { get => _StatusFontSize; set => SetProperty(ref _StatusFontSize, value); }
        public bool IsHide { get => _IsHide; set => SetProperty(ref _IsHide, value); }
        public DelegateCommand ExpandCommand { get; }
        public long Id { get; internal set; }
        /// <summary>
        /// Follows the deck state of the first log entry and is recomputed on every change to
        /// MatchesDetails.
        /// </summary>
        public string MinuteColor { get => _MinuteColor; set => SetProperty(ref _MinuteColor, value); }

        private string _MinuteColor = "#c3bded";

        /// <summary>
        /// Builds a row from a contest match entry. Status is always Scheduled and the minute
        /// starts at 0'. No scores or event log are filled.
        /// </summary>
        public MatchBindingModel(ContestMatches match)
        {
            ExpandCommand = new DelegateCommand(Expand);
            MatchesDetails = new ObservableCollection<MatchDetailBindingModel>();
            // This subscription is removed again by Dispose.
            MatchesDetails.CollectionChanged += MatchesDetails_CollectionChanged;
            Id = match.MatchId;
            HomeTeam = match.HomeTeamName;
            AwayTeam = match.AwayTeamName;
            HomeTeamId = match.HomeTeamId;
            AwayTeamId = match.AwayTeamId;
            Status = MatchStatus.Scheduled;
            // A missing start date falls back to the current local time, so the row shows the
            // present time and date instead of blank text; the hour uses the 24-hour "HH:mm"
            // pattern.
            Time = (match.UtcStartDate == null ? DateTime.Now : match.UtcStartDate.Value.ToLocalTime()).ToString("HH:mm", Settings.DateTimeCulture).ToUpper();
            // Date is the month abbreviation and two-digit day in Settings.DateTimeCulture,
            // upper-cased.
            Date = (match.UtcStartDate == null ? DateTime.Now : match.UtcStartDate.Value.ToLocalTime().Date).ToString("MMM dd", Settings.DateTimeCulture).ToUpper();
            Minute = "0'";
        }

        /// <summary>
        /// Builds a row from a match record. The optional event list fills the log, and the
        /// optional contest map marks events whose player id appears among the map's ContestCards.
        /// </summary>
        public MatchBindingModel(API.DTOs.ContestService.MatchDto match, IEnumerable<MatchEventDto>? matchesDetailsFromService = null, Talvoto.BeatMyTeam.API.DTOs.ContestService.ContestRequestExtendedMap? contestMapFromService = null)
        {
            _MinuteColor = "#c3bded";
            ExpandCommand = new DelegateCommand(Expand);
            MatchesDetails = new ObservableCollection<MatchDetailBindingModel>();
            // Subscribed before the event loop, so each Insert below updates MinuteColor.
            MatchesDetails.CollectionChanged += MatchesDetails_CollectionChanged;
            HomeTeamScore = match.HomeTeamScore;
            AwayTeamScore = match.AwayTeamScore;
            // Only the fields a status needs are filled. Scheduled matches get time and date, and
            // running matches get the minute. Finished, suspended and canceled matches get empty
            // time fields and a score of "0" in place of a missing one. Any other status leaves
            // time, date and minute unset.
            switch (match.Status)
            {
                case MatchStatus.Scheduled:
                    // Reads StartDate through .Value, so a scheduled match requires a start date
                    // to be present.
                    Time = match.StartDate.Value.ToLocalTime().ToString("HH:mm", Settings.DateTimeCulture).ToUpper();
                    Date = match.StartDate.Value.ToLocalTime().Date.ToString("MMM dd", Settings.DateTimeCulture).ToUpper();
                    break;
                case MatchStatus.Running:
                    Minute = $"{match.Minute}'";
                    break;
                case MatchStatus.Finished:
                case MatchStatus.Suspended:
                case MatchStatus.Canceled:
                    Time = string.Empty;
                    Date = string.Empty;
                    Minute = string.Empty;
                    if (string.IsNullOrEmpty(HomeTeamScore))
                    {
                        HomeTeamScore = "0";
                    }

                    if (string.IsNullOrEmpty(AwayTeamScore))
                    {
                        AwayTeamScore = "0";
                    }

                    break;
            }

            Id = match.Id;
            // Assigned after the switch so the setter computes flags, colours and caption from the
            // final status.
            Status = match.Status;
            // HomeTeam must be set before the event loop, which decides each event's side by
            // comparing the event's team name with it.
            HomeTeam = match.HomeTeam.Name;
            AwayTeam = match.AwayTeam.Name;
            HomeTeamId = match.HomeTeam.Id;
            AwayTeamId = match.AwayTeam.Id;
            if (matchesDetailsFromService != null)
            {
                // Events are read in list order and each new entry is inserted at index 0, so the
                // log ends up reversed with the last kept event first. Events with a missing or
                // zero minute, and all Assist events, are skipped.
                var matchEvents = matchesDetailsFromService.ToList();
                int i = 0;
                // Becomes true right after a SubstitutionOut or SubstitutionIn_Injury entry is
                // inserted; the next kept event is then merged into that entry instead of getting
                // its own.
                bool containsSubsOrAssist = false;
                for (i = 0; i < matchEvents.Count(); i++)
                {
                    var matchEvent = matchEvents[i];
                    if ((matchEvent?.Minute ?? 0) != 0)
                    {
                        
                        bool isHome = HomeTeam == matchEvent?.Team?.Name;
                        if (matchEvent.Type == MatchEventType.Assist)
                        {
                            continue;
                        }

                        // The flag is cleared at once, so only one following event is merged. For
                        // example, a SubstitutionOut entry for home player A followed by an event
                        // for player B yields one entry with HomeTeamPlayer B and SubstituteOut A.
                        if (containsSubsOrAssist)
                        {
                            containsSubsOrAssist = false;
                            // For any event other than SubstitutionIn_Injury, the side comes from
                            // the existing entry: whichever player field is filled moves to
                            // SubstituteOut and is replaced by the new person.
                            if (matchEvent.Type != MatchEventType.SubstitutionIn_Injury)
                            {
                                if (string.IsNullOrEmpty(MatchesDetails.FirstOrDefault().HomeTeamPlayer))
                                {
                                    MatchesDetails.FirstOrDefault().SubstituteOut = MatchesDetails.FirstOrDefault().AwayTeamPlayer;
                                    MatchesDetails.FirstOrDefault().AwayTeamPlayer = matchEvent?.Person?.Name;
                                }
                                else
                                {
                                    MatchesDetails.FirstOrDefault().SubstituteOut = MatchesDetails.FirstOrDefault().HomeTeamPlayer;
                                    MatchesDetails.FirstOrDefault().HomeTeamPlayer = matchEvent?.Person?.Name;
                                }
                            }
                            else
                            {
                                // After an injury substitution entry, the following event's person
                                // is stored as SubstituteOut, and the entry's player stays.
                                MatchesDetails.FirstOrDefault().SubstituteOut = matchEvent?.Person?.Name;

                            }
                        }
                        else
                        {
                            // IsInDeck is set in the initializer, before Insert, so the
                            // CollectionChanged handler already sees its final value; without a
                            // contest map it is false.
                            MatchesDetails.Insert(0, new MatchDetailBindingModel()
                            {
                                Type = matchEvent.Type,
                                Minute = matchEvent?.Minute.ToString(),
                                HomeTeam = isHome ? matchEvent?.Team?.Name : null,
                                HomeTeamPlayer = isHome ? matchEvent?.Person?.Name : null,
                                AwayTeam = !isHome ? matchEvent?.Team?.Name : null,
                                AwayTeamPlayer = !isHome ? matchEvent?.Person?.Name : null,
                                PlayerId = matchEvent.Person.Id,
                                IsInDeck = contestMapFromService?.ContestCards.FirstOrDefault(p => p.PlayerId == matchEvent.Person.Id) != null
                            });
                            containsSubsOrAssist = matchEvent.Type == MatchEventType.SubstitutionOut;
                            if (!containsSubsOrAssist)
                            {
                                containsSubsOrAssist = matchEvent.Type == MatchEventType.SubstitutionIn_Injury;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles IsCollapse unless an expand is already in progress or matches are collapsed. The
        /// IsMatchesExpanding flag set here lives in Settings and so applies to every row: after
        /// one toggle, all rows ignore Expand until the flag is cleared.
        /// </summary>
        private void Expand()
        {
            if (Settings.IsMatchesExpanding || Settings.IsMatchesCollapsed)
            {
                return;
            }

            Settings.IsMatchesExpanding = true;
            IsCollapse = !IsCollapse;
        }

        /// <summary>
        /// Applies a live match state: a FullTime period switches Status to Finished, which runs
        /// the status setter, and the scores are always overwritten with the numbers as text.
        /// </summary>
        public void Update(MatchState model)
        {
            switch (model.matchPeriodId)
            {
                case MatchPeriod.Unknown:
                    break;
                case MatchPeriod.FirstHalf:
                case MatchPeriod.SecondHalf:
                case MatchPeriod.ExtraTimeFirstHalf:
                case MatchPeriod.ExtraTimeBreak:
                case MatchPeriod.ExtraTimeSecondHalf:
                    Minute = model.minute;
                    break;
                case MatchPeriod.FullTime:
                    Status = MatchStatus.Finished;
                    break;
                default:break;
            }

            HomeTeamScore = model.homeTeamScore.ToString();
            AwayTeamScore = model.awayTeamScore.ToString();
            // This replaces the minute written in the switch, so the shown minute always ends with
            // an apostrophe, e.g. minute 67 becomes 67', for every period including Unknown and
            // FullTime.
            Minute = model.minute + "'";
        }

        /// <summary>
        /// Colours the minute from the first log entry, which is the newest after inserts at index
        /// 0: "#a5f4fb" when its player is in the deck, "#c3bded" otherwise. An empty log leaves
        /// the colour unchanged.
        /// </summary>
        private void MatchesDetails_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                var matchDetailBindingModel = MatchesDetails?.FirstOrDefault();
                if (matchDetailBindingModel != null)
                {
                    MinuteColor = matchDetailBindingModel.IsInDeck ? "#a5f4fb" : "#c3bded";
                }
            }
            catch (Exception ex)
            {
                //TrackException
                var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(Services.ITelemetryService)) as Services.ITelemetryService;
                // The exception goes to the ITelemetryService resolved from the Prism application
                // container and is not rethrown, so a failure here does not propagate into the
                // collection change.
                telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Detaches the log listener from the collection currently held in MatchesDetails.
        /// </summary>
        public void Dispose()
        {
            MatchesDetails.CollectionChanged -= MatchesDetails_CollectionChanged;
        }
    }
}
