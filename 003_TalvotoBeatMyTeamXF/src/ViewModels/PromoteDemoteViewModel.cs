/*
 * Drives a modal carousel of promotion, demotion and announcement notifications for the signed-in
 * user. Subscribe listens on MessagingCenter. A SetModalNotificantions message either passes a
 * ready model or passes null, which makes Set load notifications through GetNotifications; Set
 * then refreshes the booster and pack caches and chooses confetti. Each Got It step goes through
 * GotItExecuteAsync and MarkAsRead, which either moves the carousel forward or closes; CloseAsync
 * navigates back and only then claims the promotion, demotion and announcement items.
 * Model.IsClosed is the shared flag that tells Unsubscribe whether the user left without
 * finishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class PromoteDemoteViewModel : ViewModelBase
    {
        private readonly BMTNavigationService _navigationService;
        private readonly INotificationService _notificationService;
        private readonly ITelemetryService _telemetryService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;

        private readonly IInventoryPacksCachingService _inventoryPacksCachingService;

        /// <summary>
        /// Backing field for Model; Set may replace the whole object, so bindings must read through
        /// the property.
        /// </summary>
        private NotificationBindingModel _Model;

        public PromoteDemoteViewModel(BMTNavigationService navigationService,
            INotificationService notificationService,
            ITelemetryService telemetryService,
            IInventoryBoostersCachingService inventoryBoostersCachingService,
            IInventoryPacksCachingService inventoryPacksCachingService)
        {
            // Gives Subscribe's handlers and Unsubscribe a model to read before any
            // SetModalNotificantions message arrives.
            Model = new NotificationBindingModel();
            _navigationService = navigationService;
            _notificationService = notificationService;
            _telemetryService = telemetryService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            // Navigates back without setting IsClosed or claiming anything, so a later Unsubscribe
            // still sees the model open and runs MarkAsRead with isClosing true.
            CloseTappedCommand = new DelegateCommand(async () =>
            {
                await navigationService.BackNavigate();
            });
            // ObservesCanExecute ties the button's enabled state to CanExecute, which
            // GotItExecuteAsync clears while a step runs so repeated taps are ignored.
            GotItCommand = new DelegateCommand(async () => { await GotItExecuteAsync(); })
                .ObservesCanExecute(() => CanExecute);

            ShowProgressionInfoCommand = new DelegateCommand(() =>
            {
                Model.IsProgressionInfoVisible = !Model.IsProgressionInfoVisible;
            });
        }

        public DelegateCommand ShowProgressionInfoCommand { get; }

        public DelegateCommand CloseTappedCommand { get; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public NotificationBindingModel Model
        {
            get => _Model;
            set => SetProperty(ref _Model, value);
        }

        /// <summary>
        /// Gets or sets the reply message command.
        /// </summary>
        /// <value>The reply message command.</value>
        public DelegateCommand GotItCommand { get; set; }

        private string GetTitle(long notificationTypeId, long? reachedDivisionLevelId)
        {
            // Casts the raw id. Demotion and announcement have fixed titles, and every other type,
            // including UserPromoted, is titled from the division requirement it reached.
            var notificationType = ((NotificationType)notificationTypeId);
            switch (notificationType)
            {
                case NotificationType.UserDemoted:
                    return Translations.Get("YOU'VE BEEN DEMOTED");
                case NotificationType.NewsNotification:
                    return Translations.Get("ANNOUNCEMENT");
                default:
                {
                    // reachedDivisionLevelId.Value throws InvalidOperationException when the id is
                    // null; GetNotifications catches it and returns only the items built before
                    // this one.
                    var promote = PromotedRequirements.Get(reachedDivisionLevelId.Value);
                    if (promote.PrometedType == PrometedType.Goal)
                    {
                        return string.Format(Translations.Get("You scored goals!"), promote.RequiredCount);
                    }

                    // Chooses singular or plural text by RequiredCount: 3 gives the "You won
                    // medals!" template with 3 as its first argument, while 1 gives "You won
                    // medal!".
                    return promote.RequiredCount > 1
                        ? string.Format(Translations.Get("You won medals!"), promote.RequiredCount)
                        : string.Format(Translations.Get("You won medal!"), promote.RequiredCount);
                }
            }
        }

        /// <summary>
        /// Moves one Got It step. With three items (two promotions and then the tiers page),
        /// position 0 has a promotion next, so the position becomes 1; at position 1 the tiers page
        /// is next, so the carousel closes instead of showing it; at the last index it closes
        /// directly. isClosing forces a close whenever a next item exists.
        /// </summary>
        private async Task MarkAsRead(bool isClosing = false)
        {
            try
            {
                // Model.Items is read before isClosing is considered, so a null list throws here
                // and ends in the catch, which navigates back without claiming anything.
                if (Model.CarouselPosition + 1 == Model.Items.Count)
                {
                    await CloseAsync();
                }
                else
                {
                    if (Model.Items[Model.CarouselPosition + 1] == null ||
                        Model.Items[Model.CarouselPosition + 1].IsTiers || isClosing)
                    {
                        await CloseAsync();
                    }
                    else
                    {
                        if (Model.Items.Count > Model.CarouselPosition)
                        {
                            Model.CarouselPosition++;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Marks the model closed and leaves the page even after a failure, so Unsubscribe
                // does not retry; GotItAsync is not called on this path.
                Model.IsClosed = true;

                await _navigationService.BackNavigate();
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// IsClosed is set before navigating so a later Unsubscribe skips its own MarkAsRead, and
        /// claims are sent only after the page has gone back.
        /// </summary>
        private async Task CloseAsync()
        {
            Model.IsClosed = true;
            await _navigationService.BackNavigate();
            await GotItAsync();
        }

        private async Task GotItAsync()
        {
            try
            {
                // Only promotion, demotion and announcement items are claimed. The synthetic tiers
                // item keeps its default type id and is skipped unless that id matches one of these.
                var items = Model.Items?.Where(x =>
                        x.NotificationTypeId == (long)NotificationType.UserPromoted ||
                        x.NotificationTypeId == (long)NotificationType.UserDemoted ||
                        x.NotificationTypeId == (long)NotificationType.NewsNotification);

                if (items != null)
                {
                    // Claims run one at a time; if one call throws, the remaining items are not
                    // claimed and the exception goes to telemetry.
                    foreach (var notificationItem in items)
                    {
                        await _notificationService.MarkAsReadAndClaim(notificationItem.Id);
                    }
                }
                else
                {
                    // A null Items list is reported with the user id instead of being thrown.
                    _telemetryService.TrackException(new Exception(
                        $"notificationItems is null for GotItAsync() userId : {Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

        }

        private async Task GotItExecuteAsync()
        {
            // Clearing CanExecute disables GotItCommand until MarkAsRead returns. The
            // NotificationGotIt message also runs this same step.
            CanExecute = false;
            await MarkAsRead();
            CanExecute = true;
        }

        /// <summary>
        /// Applies a notification model, and a null argument means load from the service. IsLoading
        /// is raised only on the loading path but is lowered at the end in every case, even after a
        /// caught exception.
        /// </summary>
        private async Task Set(NotificationBindingModel obj)
        {
            try
            {
                if (obj == null)
                {
                    Model.IsLoading = true;
                    // When nothing comes back, Model.Items keeps whatever it held before.
                    var notifications = await GetNotifications(Settings.UserInfo.Id);
                    if (notifications != null && notifications.Any())
                    {
                        Model.Items = notifications;
                    }
                }
                else
                {
                    // A supplied model with any promotion gains one trailing tiers page unless it
                    // already has one; a null obj.Items throws here and is caught.
                    if (obj.Items.Where(p=>p.NotificationTypeId == (long)NotificationType.UserPromoted).Any())
                    {
                        if (!obj.Items.Where(p => p.IsTiers).Any())
                        {
                            obj.Items.Add(new NotificationItemBindingModel
                            {
                                IsTiers = true
                            });
                        }
                    }
                    
                    // Replaces the whole model, so flags such as IsClosed and CarouselPosition now
                    // come from the supplied object.
                    Model = obj;
                }

                // Both caches are refreshed on either path; a failure here skips the confetti
                // choice below.
                await _inventoryBoostersCachingService.Refresh();
                await _inventoryPacksCachingService.Refresh();

                if (Model!=null && Model.Items != null)
                {
                    // Promotion takes precedence over demotion, and a list with neither leaves
                    // IsConfettiVisible as it was.
                    if (Model.Items.Where(p => p.NotificationTypeId == (long)NotificationType.UserPromoted).Any())
                    {
                        Model.IsConfettiVisible = true; 
                    }
                    else if (Model.Items.Where(p => p.NotificationTypeId == (long)NotificationType.UserDemoted).Any())
                    {
                        Model.IsConfettiVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            Model.IsLoading = false;
        }

        /// <summary>
        /// Builds binding items from the service's promotion notifications. result is declared
        /// outside the try, so an exception partway through returns the items already added instead
        /// of an empty list.
        /// </summary>
        private async Task<List<NotificationItemBindingModel>> GetNotifications(long userId)
        {
            var result = new List<NotificationItemBindingModel>();
            try
            {
                var promotionNotifications = await _notificationService.GetPromotionNotifications(userId);
                if (promotionNotifications != null && promotionNotifications.Any())
                {
                    foreach (var item in promotionNotifications)
                    {
                        // MessageParams holds a JSON string array; when it is absent, the
                        // one-element fallback keeps Messageparams[0] a valid index for
                        // announcements.
                        var Messageparams = item.MessageParams != null ? Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(item.MessageParams) : new[] { "" };
                        // Announcements use their first parameter as the message. Every other type
                        // uses the translation keyed by its enum name, and the string array is
                        // passed as string.Format's params object[], so parameters A and B fill
                        // {0} and {1}.
                        var itemNotificationItem = new NotificationItemBindingModel
                        {
                            Active = true,
                            ContentType = item.ContentType,
                            ContentValue = item.ContentValue,
                            ContestId = item.ContestId,
                            CreatedDate = item.CreatedDate,
                            Id = item.NotificationId,
                            IsModal = true,
                            Title = GetTitle(item.NotificationTypeId, item.ReachedDivisionLevelId),
                            Message = (NotificationType)item.NotificationTypeId != NotificationType.NewsNotification
                                ? string.Format(Translations.Get(((NotificationType)item.NotificationTypeId).ToString()),
                                    Messageparams)
                                : Messageparams[0],
                            New = item.IsNew,
                            NotificationTypeId = item.NotificationTypeId,
                            PackId = item.PackId,
                            ReachedDivisionLevelId = item.ReachedDivisionLevelId,
                            Read = item.IsRead,
                            ExpirationDate = item.ExpirationDate,
                            StartDate = item.StartDate,
                            Prizes = new List<PrizeListBindingModel>(),
                            NotificationTypeName = ((NotificationType)item.NotificationTypeId).ToString()
                        };
                        // Prizes with Amount above 0 always form a YOU_GOT group, which is empty
                        // when every prize has Amount 0. Prizes with Amount 0 form a boosters
                        // group that is added only when such prizes exist, and negative amounts
                        // fall in neither group.
                        if (item.Prizes != null && item.Prizes.Any())
                        {
                            itemNotificationItem.MedalImage = UserInfoModel.Get(Settings.UserInfo).UserDivisionImageShadow;
                            var moneys = item.Prizes.Where(x => x.Amount > 0);
                            var title = Translations.Get("YOU_GOT_Uppercase");
                            var prize = new List<PrizeBindingModel>();
                            foreach (var money in moneys)
                            {
                                prize.Add(new PrizeBindingModel
                                {
                                    Quantity = $"{money.Amount}",
                                    Text = money.Amount.ToString(),
                                    Type = money.PrizeType
                                });
                            }
                            
                            itemNotificationItem.Prizes.Add(new PrizeListBindingModel(title, prize));

                            var boosters = item.Prizes.Where(x => x.Amount == 0);
                            if (boosters.Any())
                            {
                                title = Translations.Get("UnlockedBoosters");
                                prize = new List<PrizeBindingModel>();
                                foreach (var booster in boosters)
                                {
                                    prize.Add(new PrizeBindingModel
                                    {
                                        Type = booster.PrizeType
                                    });
                                }

                                itemNotificationItem.Prizes.Add(new PrizeListBindingModel(title, prize));
                            }
                        }

                        result.Add(itemNotificationItem);
                    }
                }

                // Loaded lists get a trailing tiers page when they contain a demotion, whereas Set
                // adds one to supplied models when they contain a promotion.
                if (result.Where(p => p.NotificationTypeId == (long)NotificationType.UserDemoted).Any() &&
                    !result.Where(p => p.IsTiers).Any())
                {
                    result.Add(new NotificationItemBindingModel
                    {
                        IsTiers = true
                    });
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            return result;
        }

        public override void Subscribe()
        {
            // Settings.IsPromotion stays true from Subscribe until Unsubscribe clears it.
            Settings.IsPromotion = true;

            // A null payload makes Set load the notifications from the service.
            MessagingCenter.Subscribe<object, NotificationBindingModel>(this,
                MessagingEvents.SetModalNotificantions, async (sender, obj) =>
                {
                    await Set(obj);
                });

            MessagingCenter.Subscribe<NotificationItemBindingModel>(this, MessagingEvents.NotificationGotIt,
                async (o) =>
                {
                    await GotItExecuteAsync();
                });
        }

        /// <summary>
        /// Because Unsubscribe is async void, it returns to its caller at the first await, and the
        /// MessagingCenter handlers are removed only after the closing MarkAsRead finishes. A model
        /// that is still open means the user left without finishing, so isClosing makes CloseAsync
        /// navigate back and claim the listed items.
        /// </summary>
        public override async void Unsubscribe()
        {
            Settings.IsPromotion = false;
            if (!Model.IsClosed)
            {
                await MarkAsRead(isClosing: true);
            }

            MessagingCenter.Unsubscribe<object, NotificationBindingModel>(this,
                MessagingEvents.SetModalNotificantions);
            MessagingCenter.Unsubscribe<NotificationItemBindingModel>(this, MessagingEvents.NotificationGotIt);
        }
    }
}
