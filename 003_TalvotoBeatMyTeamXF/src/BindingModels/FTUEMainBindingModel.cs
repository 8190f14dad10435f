/*
 * Keeps the state of the first-run flow. That covers a carousel of three step views
 * (FavoriteCompetition, StarterPack, ContestRunning), the current CarouselPosition, the busy,
 * next, training and faded flags, the chosen competition text and id, and the list of favourite
 * competitions. NextItem moves the carousel forward one step and stops at the last one. The
 * constructor clears IsNext and IsBusy and fills SelectedCompetition with the translated "Please
 * Select Competition".
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class FTUEMainBindingModel : BindingModelBase
    {

        private bool _isBusy;
        private bool _isNext;
        private bool _isTraining;
        private int _carouselPosition;
        /// <summary>
        /// IsFaded and FirstFlow start true; every other flag starts false.
        /// </summary>
        private bool _IsFaded = true;
        private bool _firstFlow = true;
        #region Properties
        /// <summary>
        /// Plain auto-property with no change notification; the display text is kept apart in
        /// SelectedCompetition.
        /// </summary>
        public long SelectedCompetitionId { get; set; }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }
        public bool IsNext
        {
            get
            {
                return _isNext;
            }
            set
            {
                SetProperty(ref _isNext, value);
            }
        }
        public bool IsTraining
        {
            get
            {
                return _isTraining;
            }
            set
            {
                SetProperty(ref _isTraining, value);
            }
        }
        public int CarouselPosition
        {
            get
            {
                return _carouselPosition;
            }
            set
            {
                SetProperty(ref _carouselPosition, value);
            }
        }
        private bool _competitionVisible;
        public bool CompetitionVisible
        {
            get
            {
                return _competitionVisible;
            }
            set
            {
                SetProperty(ref _competitionVisible, value);
            }
        }
        private string _selectedCompetition;
        public string SelectedCompetition
        {
            get
            {
                return _selectedCompetition;
            }
            set
            {
                SetProperty(ref _selectedCompetition, value);
            }
        }
        private VirtualContestBindingModel _virtualModel;
        public VirtualContestBindingModel VirtualModel
        {
            get
            {
                return _virtualModel;
            }
            set
            {
                SetProperty(ref _virtualModel, value);
            }
        }
        private ObservableCollection<CompetitionDto> favCompetitions;
        public ObservableCollection<CompetitionDto> FavCompetitions
        {
            get
            {
                return favCompetitions;
            }
            set
            {
                SetProperty(ref favCompetitions, value);
            }
        }
        public bool IsFaded
        {
            get
            {
                return _IsFaded;
            }
            set
            {
                SetProperty(ref _IsFaded, value);
            }
        }
        public bool FirstFlow
        {
            get
            {
                return _firstFlow;
            }
            set
            {
                SetProperty(ref _firstFlow, value);
            }
        }
        /// <summary>
        /// Internal setter and no notification, so bindings do not see it change.
        /// </summary>
        public OpenPackResult PackResult { get; internal set; }

        /// <summary>
        /// Each read builds a new collection of three newly created views, so two reads never
        /// return the same instances. NextItem reads it too, which creates three more views just
        /// for its count.
        /// </summary>
        public ObservableCollection<Grid> Items
        {
            get
            {
                var Items = new ObservableCollection<Grid>();
                Items.Add(new FavoriteCompetition());
                Items.Add(new StarterPack());
                Items.Add(new ContestRunning());
                return Items;
            }
        }
        #endregion
        #region Constructor
        public FTUEMainBindingModel()
        {

            IsNext = false;
            IsBusy = false;
            SelectedCompetition = Translations.Get("Please Select Competition");
        }
        #endregion

        public void NextItem()
        {
            // The test is 3 > position + 1. From position 1 it moves to 2; at 2 the test is 3 > 3,
            // so the position stays and never passes the last index.
            if (Items.Count > CarouselPosition + 1)
                CarouselPosition++;
        }

        /// <summary>
        /// Starts false, while FirstFlow starts true.
        /// </summary>
        bool _secondFlow;
        public bool SecondFlow
        {
            get
            {
                return _secondFlow;
            }
            set
            {
                SetProperty(ref _secondFlow, value);
            }
        }

    }


}
