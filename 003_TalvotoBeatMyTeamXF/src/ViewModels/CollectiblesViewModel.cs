/*
 * Backs the collectibles screens. Init loads the active, the last received and the last given-out
 * collectible from the collectibles service into bindable properties, rounding some prices and
 * building a polygonscan receipt URL. A claim runs in two steps that share the pending
 * ClaimRequest and TaskCompletionSource fields. StartClaimRequest stores the caller's completion
 * source and opens the address popup bound to this instance, and the popup's commands resolve that
 * source with true or false. CompleteClaimRequest then sends the request, clears both fields and
 * reports the outcome through MessagingCenter.
 */
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views.Components.NTF;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class CollectiblesViewModel : BindableBase
    {
        private bool _isValid;
        private bool _collectibleIsLoaded;
        private string _claimWalletAddress;
        private CollectibleBindingModel _ActiveCollectible;
        private CollectibleBindingModel _GivenOutCollectible;
        private ReceivedCollectibleBindingModel _ReceivedCollectible;
        private readonly IFTUEViewService _iFTUEViewService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;
        private readonly ICollectiblesService _collectiblesService;
        private readonly IFeatureCachingService _featureCachingService;
        

        public bool IsValid
        {
            get { return _isValid; }
            set => SetProperty(ref _isValid, value);
        }

        public bool CollectibleIsLoaded
        {
            get => _collectibleIsLoaded;
            set => SetProperty(ref _collectibleIsLoaded, value);
        }

        public bool IsCollectiblesEnabled
        {
            // No backing field and no change notification: the cached feature flag is read again
            // on every get.
            get => _featureCachingService.FeatureEnabled(FeatureType.Collectibles);
        }

        public string ClaimWalletAddress
        {
            get => _claimWalletAddress;
            set
            {
                // Validity is computed before the value is stored, so IsValid follows every typed
                // value; null or partial input yields false.
                IsValid = IsValidAddress(value);

                SetProperty(ref _claimWalletAddress, value);
            }
        }

        public CollectibleBindingModel GivenOutCollectible
        {
            get => _GivenOutCollectible;
            set => SetProperty(ref _GivenOutCollectible, value);
        }

        public CollectibleBindingModel ActiveCollectible
        {
            get => _ActiveCollectible;
            set => SetProperty(ref _ActiveCollectible, value);
        }

        public ReceivedCollectibleBindingModel ReceivedCollectible
        {
            get => _ReceivedCollectible;
            set => SetProperty(ref _ReceivedCollectible, value);
        }

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand ReceiptLinkCommand { get; }
        public DelegateCommand ClaimWinningsCommand { get; }
        public DelegateCommand AddressCancelledCommand { get; }
        public DelegateCommand MakeOfferCommand { get; set; }
        public DelegateCommand ProceedToTheGameCommand { get; set; }
        
        /// <summary>
        /// Pending claim state: StartClaimRequest sets both fields and CompleteClaimRequest clears
        /// them, but ClaimCancelled leaves them set.
        /// </summary>
        private TaskCompletionSource<bool> _awaitingClaimRequestTask;
        private ClaimRequest _awaitingclaimRequest;

        public CollectiblesViewModel(ICollectiblesService collectiblesService, IFeatureCachingService featureCachingService, BMTNavigationService navigationService, UserProfileService userProfileService, ITelemetryService telemetryService, IFTUEViewService iFTUEViewService)
        {
            _iFTUEViewService = iFTUEViewService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;
            _collectiblesService = collectiblesService;
            _featureCachingService = featureCachingService;

            AddressCancelledCommand = new DelegateCommand(ClaimCancelled);
            ProceedToTheGameCommand = new DelegateCommand(ProceedToTheGame);
            ClaimWinningsCommand = new DelegateCommand(ClaimWalletAddressEntered);
            MakeOfferCommand = new DelegateCommand(async () =>
            {
                await MakeOffer();
            });
            ReceiptLinkCommand = new DelegateCommand(async () =>
            {
                await NavigateReceiptLink();
            });
            CloseCommand = new DelegateCommand(async () =>
            {
                await _navigationService.BackNavigate();
            });

            // A ClaimNFTClosing message from any sender resolves the pending claim as cancelled.
            // Because ClaimCancelled throws when no completion source is stored, this message must
            // arrive only while a claim started by StartClaimRequest has not yet been completed.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.ClaimNFTClosing, _ =>
            {
                ClaimCancelled();
            });
        }

        private async Task NavigateReceiptLink()
        {
            try
            {
                // ReceiptUrl is set only by GetReceivedCollectible. If ReceivedCollectible is
                // still null, the dereference throws here and the exception goes to telemetry
                // instead of escaping the command.
                await Browser.OpenAsync(ReceivedCollectible.ReceiptUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }
        }

        public async Task MakeOffer()
        {
            try
            {
                // Any exception from opening the configured marketplace link is tracked rather
                // than propagated out of the async command lambda.
                await Browser.OpenAsync(App.CloudSettings.CollectiblesSettings.CollectiblesMarketplaceLink, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }
        }

        public void ProceedToTheGame()
        {
            _iFTUEViewService.InitializeFTUE();
        }

        /// <summary>
        /// waits for the user to enter their wallet address in our program
        /// </summary>
        public async Task StartClaimRequest(TaskCompletionSource<bool> taskCompletion)
        {
            // The caller awaits taskCompletion.Task to learn the user's answer: true for a
            // confirmed address, false for a cancel. This method itself returns once the popup has
            // been navigated to, not when the user answers.
            if (taskCompletion == null)
            {
                throw new Exception($"Please supply a task completion source which the result will be set.");
            }
            _awaitingClaimRequestTask = taskCompletion;

            // Only the user id is known now; ClaimWalletAddressEntered fills in the wallet address
            // later. A second call replaces both fields, so an earlier completion source can no
            // longer be resolved through this view model.
            _awaitingclaimRequest = new ClaimRequest { UserId = _userProfileService.CurrentProfile.UserId };
            // The popup takes this instance as its BindingContext, so its bindings read and write
            // this view model's properties and commands.
            await _navigationService.Navigate(new NFTAddressClaim { BindingContext = this }, PageType.Popup);
        }

        private void ClaimWalletAddressEntered()
        {

            // The address is re-validated here instead of relying on IsValid. On failure a
            // translated modal is shown and the completion source stays pending, so the user can
            // correct the address and tap again.
            if (IsValidAddress(ClaimWalletAddress))
            {
                _awaitingclaimRequest.UserWalletAddress = ClaimWalletAddress;
                // A second tap after the claim, or a cancel after it, leaves the first answer.
                _awaitingClaimRequestTask.TrySetResult(true);
            }
            else
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                  new MessageModel(Translations.Get("Oops"), Translations.Get("Address is invalid")));
            }
        }

        private void ClaimCancelled()
        {
            if (_awaitingClaimRequestTask == null)
            {
                throw new Exception("No awaiting claim request task was found. Please start a claim request with a task completion source");
            }

            // This throws only when no source is stored, either because no claim was started or
            // because CompleteClaimRequest has already cleared it.
            _awaitingClaimRequestTask.TrySetResult(false);
        }

        public async Task CompleteClaimRequest()
        {
            // Nothing here checks that the user confirmed; the request is sent with whatever
            // UserWalletAddress it holds. The caller decides from the completion source's result
            // whether to call this method.
            if (_awaitingclaimRequest == null)
            {
                throw new Exception($"No claim request to complete! Start a claim request first.");
            }

            var result = await _collectiblesService.ClaimCollectible(_awaitingclaimRequest);
            // The fields are cleared right after the service returns, so the next claim starts
            // fresh. If ClaimCollectible throws, the fields stay set and nothing below runs.
            _awaitingclaimRequest = null;
            _awaitingClaimRequestTask = null;
            // SetLoading false is sent for both outcomes, before the result modal.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

            if (result != null)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                  new MessageModel(Translations.Get("Claim Status"), Translations.Get("Claim successfully completed.")));
                // After a successful claim, the last received collectible is reloaded so
                // ReceivedCollectible and its receipt link reflect the service's latest data.
                await GetReceivedCollectible();
            }
            else
            {
                _telemetryService.TrackException(new Exception("result null for CompleteClaimRequest(NFT)"));
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                  new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }
        }

        public async Task<CollectibleBindingModel> GetActiveCollectible()
        {
            var model = await _collectiblesService.GetActiveCollectibleAsync();

            if (model != null)
            {
                // EthPrice is kept unrounded when Convert.ToInt32 gives 0, so small prices
                // survive: 0.35 stays 0.35. Otherwise it is rounded to a whole number: 2.6 becomes
                // 3, and 0.6 becomes 1 because Convert.ToInt32 already gives 1. UsdPrice is always
                // rounded; both Convert.ToInt32 and Math.Round round halves to even, so 12.5
                // becomes 12.
                ActiveCollectible = new CollectibleBindingModel()
                {
                    CollectibleCount = model.Count,
                    CollectibleIndex = model.CollectibleIndex,
                    ImageUrl = model.ImageUrl,
                    Name = model.Name,
                    Status = model.Status,
                    EthPrice = Convert.ToInt32(model.EthPrice) == 0 ? model.EthPrice : Math.Round(model.EthPrice),
                    UsdPrice = Math.Round(model.UsdPrice)
                };
            }

            // When the service returns null, the previous ActiveCollectible, possibly null, is
            // returned unchanged.
            return ActiveCollectible;
        }

        public async Task<CollectibleBindingModel> GetGivenOutCollectible()
        {
            var model = await _collectiblesService.GetLastInActiveCollectibleAsync();

            if (model != null)
            {
                // Unlike the active collectible, the given-out prices are copied without rounding.
                GivenOutCollectible = new CollectibleBindingModel
                {
                    CollectibleCount = model.Count,
                    CollectibleIndex = model.CollectibleIndex,
                    ImageUrl = model.ImageUrl,
                    Name = model.Name,
                    Status = model.Status,
                    EthPrice = model.EthPrice,
                    UsdPrice = model.UsdPrice
                };
            }

            // The flag is flipped rather than set, on every call, even when the service returned
            // null, so bindings see a change on each load.
            CollectibleIsLoaded = !CollectibleIsLoaded;
            return GivenOutCollectible;
        }

        public async Task<ReceivedCollectibleBindingModel> GetReceivedCollectible()
        {
            var model = await _collectiblesService.GetLastCollectiblesAsync(_userProfileService.CurrentProfile.UserId);

            if (model != null)
            {
                var networkLink = App.ConfigurationSettings.BeatMyTeamService.CollectiblesNetwork == CollectiblesNetwork.Mumbai ? "mumbai." : "";
            
                ReceivedCollectible = new ReceivedCollectibleBindingModel()
                {
                    CollectibleCount = model.Count,
                    CollectibleIndex = model.CollectibleIndex,
                    ImageUrl = model.ImageUrl,
                    Name = model.Name,
                    Status = model.Status,
                    ReceivedDate = model.ReceivedDate,
                    ReceiptUrl = $"https://{networkLink}polygonscan.com/tx/{model.TransactionHash}"
                };
            }

            CollectibleIsLoaded = !CollectibleIsLoaded;
            return ReceivedCollectible;
        }

        public static bool IsValidAddress(string address)
        {
            // Accepts exactly a lowercase "0x" followed by 40 hex digits of either case, 42
            // characters in total. "0X…", 39 or 41 digits, or surrounding spaces fail; no checksum
            // is verified.
            Regex addressRegEx = new Regex(@"^(0x){1}[0-9a-fA-F]{40}$");

            // The null test comes first because Regex.IsMatch throws ArgumentNullException on null
            // input.
            if (address == null || !addressRegEx.IsMatch(address))
            {
                return false;
            }

            return true;
        }

        public async Task Init()
        {
            // The three loads run one after another, each awaited. An exception from one skips the
            // remaining loads.
            await GetActiveCollectible();
            await GetReceivedCollectible();
            await GetGivenOutCollectible();
        }
    }
}
