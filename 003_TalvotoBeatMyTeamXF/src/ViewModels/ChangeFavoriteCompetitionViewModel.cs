/*
 * Lets the user replace their favorite competition with one picked from a popup list. A
 * SetChangeFavoriteCompetition message supplies the current favorite id and builds the list from
 * cached competitions marked InFavCompetitions, ordered by DisplayOrder. SelectFavoriteCompetition
 * messages from list items mark one choice. The change command sends that choice to the user
 * service, stores it in Settings, broadcasts its image value and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ChangeFavoriteCompetitionViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        private readonly ICompetitionsCachingService _competitionsCachingService;

        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand ChangeFavCompetitionCommand { get; }
        public ChangeFavoriteCompetitionBindingModel Model { get; }
        
        /// <summary>
        /// The list is built only on the first call; later calls keep the list and only clear the
        /// selection; the stored current id is refreshed on every call.
        /// </summary>
        private async Task Set(long o)
        {
            Model.FavoriteCompetitionId = o;
            if (Model.FavoriteCompetitionList == null)
            {
                try
                {
                    // Image is filled from the name of the competition's area, or null when the
                    // competition has no area; that value is later broadcast with
                    // ChangeFavoriteCompetitionImage.
                    var competitions = _competitionsCachingService.Get().Where(c => c.InFavCompetitions).OrderBy(c => c.DisplayOrder);

                    var allCompetitions = new List<FavoriteCompetitionBindingModel>();

                    foreach (var competition in competitions)
                    {
                        allCompetitions.Add(new FavoriteCompetitionBindingModel
                        {
                            Id = competition.Id,
                            Name = competition.Name,
                            Image = competition.Area?.Name
                        });
                    }

                    Model.FavoriteCompetitionList = allCompetitions;
                }
                catch (Exception e)
                {
                    // A failure while building leaves the list null, so the next call tries to
                    // build it again.
                    _telemetryService.TrackException(e);
                }

            }
            else
            {
                // Clearing the selection here means a reopened popup starts with nothing selected.
                Model.FavoriteCompetitionList.ForEach(c => c.IsSelected = false);
            }
        }

        /// <summary>
        /// Does nothing, not even navigate, when no competition is selected. The Settings id
        /// changes only after the service call returns without an exception, yet the popup
        /// navigates back either way.
        /// </summary>
        private async Task ChangeFavCompetition()
        {
            var selectedFavoriteCompetition =
                Model.FavoriteCompetitionList.FirstOrDefault(c => c.IsSelected);

            if (selectedFavoriteCompetition != null)
            {
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
                try
                {
                    await _userService.ChangeFavoriteCompetitionAsync(new ChangeFavoriteCompetitionDto()
                    {
                        UserId = Settings.UserInfo.Id,
                        FavoriteCompetitionId = selectedFavoriteCompetition.Id
                    });

                    Settings.UserInfo.FavoriteCompetitionId = selectedFavoriteCompetition.Id;

                    MessagingCenter.Send<object, string>(this, MessagingEvents.ChangeFavoriteCompetitionImage, selectedFavoriteCompetition.Image);
                }
                catch (Exception e)
                {
                    _telemetryService.TrackException(e);
                }
                finally
                {
                    // Loading is turned off whether or not the change succeeded.
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                }

                await _navigationService.BackNavigate();
            }
        }

        /// <summary>
        /// Keeps exactly one item selected and sets IsChangeDisable when the pick equals the stored
        /// current favorite id.
        /// </summary>
        private async Task SelectFavoriteCompetition(FavoriteCompetitionBindingModel o)
        {
            Model.FavoriteCompetitionList.ForEach(f => f.IsSelected = false);
            o.IsSelected = true;
            Model.IsChangeDisable = o.Id == Model.FavoriteCompetitionId;
        }
        
        public ChangeFavoriteCompetitionViewModel(BMTNavigationService navigationService, IUserService userService,
            ITelemetryService telemetryService, ICompetitionsCachingService competitionsCachingService)
        {
            Model = new ChangeFavoriteCompetitionBindingModel();
            _userService = userService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _competitionsCachingService = competitionsCachingService;
            // Close is not tied to CanExecute, unlike the change command.
            CloseTappedCommand = new DelegateCommand(async () =>
            {
                await _navigationService.BackNavigate();
            });
            ChangeFavCompetitionCommand = new DelegateCommand(async () => { await ChangeFavCompetition(); }).ObservesCanExecute(() => CanExecute);
        }


        public override void Subscribe()
        {
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetChangeFavoriteCompetition, async (s, o) => { await Set(o); });
            // For this message the tapped list item is itself the sender, and the task returned by
            // SelectFavoriteCompetition is not awaited.
            MessagingCenter.Subscribe<FavoriteCompetitionBindingModel>(this, MessagingEvents.SelectFavoriteCompetition, o => { SelectFavoriteCompetition(o); });
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetChangeFavoriteCompetition);
            MessagingCenter.Unsubscribe<FavoriteCompetitionBindingModel>(this, MessagingEvents.SelectFavoriteCompetition);
        }
    }
}
