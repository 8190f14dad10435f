/*
 * One entry in a contest's event timeline, holding bindable values for a single match event. These
 * are the event type and icon, date and time text, both team names and scores, and the player,
 * team and minute involved. HeightRequest and WidthRequest carry the size the view should request
 * for the entry.
 */
using Talvoto.BeatMyTeam.API.Enumerations;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestEventBindingModel : BindingModelBase
    {
        /// <summary>
        /// Each property raises change notification through SetProperty, so the view updates when a
        /// value is assigned after the entry is shown.
        /// </summary>
        private double _heightRequest;
        public double HeightRequest
        {
            get => _heightRequest;
            set=> SetProperty(ref _heightRequest, value); 
        }
        private double _widthRequest;
        public double WidthRequest
        {
            get => _widthRequest;
            set => SetProperty(ref _widthRequest, value);
        }

        private ImageSource _eventIcon;
        public ImageSource EventIcon
        {
            get => _eventIcon;
            set => SetProperty(ref _eventIcon, value);
        }

        private ContestEventType _Type;
        public ContestEventType Type
        {
            get => _Type;
            set => SetProperty(ref _Type, value);
        }

        private string _eventDate;
        public string EventDate
        {
            get => _eventDate;
            set => SetProperty(ref _eventDate, value);
        }

        private string _eventTime;
        public string EventTime
        {
            get => _eventTime;
            set => SetProperty(ref _eventTime, value);
        }       
        
        private string _homeTeam;
        public string HomeTeam
        {
            get => _homeTeam;
            set => SetProperty(ref _homeTeam, value);
        }

        private string _awayTeam;
        public string AwayTeam
        {
            get => _awayTeam;
            set => SetProperty(ref _awayTeam, value);
        } 
        
        /// <summary>
        /// Both scores are kept as strings and are bound as text, not numbers.
        /// </summary>
        private string _homeTeamScore;
        public string HomeTeamScore
        {
            get => _homeTeamScore;
            set => SetProperty(ref _homeTeamScore, value);
        } 
        
        private string _awayTeamScore;
        public string AwayTeamScore
        {
            get => _awayTeamScore;
            set => SetProperty(ref _awayTeamScore, value);
        }

        private string _player;
        public string Player
        {
            get => _player;
            set => SetProperty(ref _player, value);
        }

        /// <summary>
        /// Nullable, so an event can be created with no minute; it stays null until one is
        /// assigned.
        /// </summary>
        private int? _minute;
        public int? Minute
        {
            get => _minute;
            set => SetProperty(ref _minute, value);
        }
        private string _team;
        public string Team
        {
            get => _team;
            set => SetProperty(ref _team, value);
        }



        /// <summary>
        /// The constructor sets nothing; every value must be assigned by whoever builds the entry.
        /// </summary>
        public ContestEventBindingModel()
        {

        }
    }
}
