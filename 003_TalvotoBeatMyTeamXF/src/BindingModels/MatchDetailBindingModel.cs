/*
 * Holds one entry of a match event log. It records the event type and minute, the team and player
 * on the home or away side, a substitute who went off, and whether the player is in the deck.
 * Setting Type picks the icon and setting IsInDeck picks the player's text colour, so both display
 * values follow their source properties.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MatchDetailBindingModel : BindingModelBase
    {
        public MatchDetailBindingModel()
        {
        }

        private bool _dash;
        public string VirtualGoalId { get => _virtualGoalId; set => SetProperty(ref _virtualGoalId, value); }

        public bool Dash
        {
            get { return _dash; }
            set { SetProperty(ref _dash, value);}
        }

        private MatchEventType _type;
        private string _minute;
        private string _homeTeam;
        private string _awayTeam;
        private string _awayTeamPlayer;
        private string _homeTeamPlayer;
        private string _virtualGoalId;
        private double _heightRequest;
        private long _playerId;
        private bool _isInDeck;
        private string _TypeIcon;
        private string _SubstituteOut;

        /// <summary>
        /// PlayerColor follows the deck flag on every assignment; until IsInDeck is first set,
        /// PlayerColor keeps its initial value.
        /// </summary>
        public bool IsInDeck { get => _isInDeck; set
            {
                SetProperty(ref _isInDeck, value);
                PlayerColor = value ? "#a5f4fb" : "#c3bded"; }
        }

        /// <summary>
        /// Several types share icons: Goal, OwnGoal and Penalty use the goals icon, and
        /// SubstitutionOut and SubstitutionIn_Injury use the sub icon. A type with no case leaves
        /// TypeIcon at its previous value, which is null on a new entry.
        /// </summary>
        public MatchEventType Type
        {
            get => _type; set
            {
                SetProperty(ref _type, value);
                switch (value)
                {
                    case MatchEventType.Lineup:
                        
                        TypeIcon = "log_icon_lineup";
                        break;
                    case MatchEventType.Assist:
                        TypeIcon = "log_icon_assist";
                        break;
                    case MatchEventType.Goal:
                        TypeIcon = "log_icon_goals.svg";
                        break;
                    case MatchEventType.OwnGoal:
                        TypeIcon = "log_icon_goals.svg";
                        break;
                    case MatchEventType.SubstitutionIn:
                        TypeIcon = "log_icon_substitute";
                        break;
                    case MatchEventType.Penalty:
                        TypeIcon = "log_icon_goals.svg";
                        break;
                    case MatchEventType.SubstitutionOut:
                        TypeIcon = "log_icon_sub.svg";
                        break;
                    case MatchEventType.SubstitutionIn_Injury:
                        TypeIcon = "log_icon_sub.svg";
                        break;
                    case MatchEventType.RedCard:
                        TypeIcon = "log_icon_red_cards.svg";
                        break;
                    case MatchEventType.YellowCard:
                        TypeIcon = "log_icon_yellow_cards.svg";
                        break;
                    case MatchEventType.SecondYellowCard:
                        TypeIcon = "log_icon_second_yellow_cards.svg";
                        break;
                    default:break;
                }
            }
        }

        public string Minute { get => _minute; set => SetProperty(ref _minute, value); }
        public string HomeTeam { get => _homeTeam; set => SetProperty(ref _homeTeam, value); }
        public string AwayTeam { get => _awayTeam; set => SetProperty(ref _awayTeam, value); }
        public double HeightRequest { get => _heightRequest; set => SetProperty(ref _heightRequest, value); }
        /// <summary>
        /// An entry built from an event fills only one of HomeTeamPlayer and AwayTeamPlayer;
        /// MatchBindingModel checks which one is empty to tell the side when merging a
        /// substitution.
        /// </summary>
        public string HomeTeamPlayer { get => _homeTeamPlayer; set => SetProperty(ref _homeTeamPlayer, value); }
        public string AwayTeamPlayer { get => _awayTeamPlayer; set => SetProperty(ref _awayTeamPlayer, value); }
        /// <summary>
        /// Id of the player from the event that created the entry; a merged substitution keeps the
        /// first event's id.
        /// </summary>
        public long PlayerId { get => _playerId; set => SetProperty(ref _playerId, value); }

        public string PlayerColor { get => _PlayerColor; set => SetProperty(ref _PlayerColor, value); }
        public string TypeIcon { get => _TypeIcon; set => SetProperty(ref _TypeIcon, value); }
        /// <summary>
        /// Second person of a merged substitution entry, filled by MatchBindingModel from the event
        /// that follows the substitution.
        /// </summary>
        public string SubstituteOut { get => _SubstituteOut; set => SetProperty(ref _SubstituteOut, value); }

        private string _PlayerColor = "c3bded";
        private string _Description;

        public string Description
        {
            get => _Description;
            set => SetProperty(ref _Description, value);
        }
    }
}
