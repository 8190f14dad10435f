/*
 * Backs a popup whose buttons close it through BMTNavigationService and then notify other parts of
 * the app through MessagingCenter. The wallet strings are read from Settings.UserInfo when the
 * instance is created. They are refreshed whenever an UpateWallet message arrives between
 * Subscribe and Unsubscribe. Most commands first await one or more back navigations in sequence,
 * and only then send their message, so receivers act after the back navigations finish.
 * Unsubscribe also drops the wallet subscription and may start the login-question flow for guest
 * users.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class CustomPopupViewModel : ViewModelBase
    {
        private readonly BMTNavigationService _navigationService;
        private readonly IAppTerminationService appTerminationService;
        /// <summary>
        /// Formatted once at construction; later changes in Settings show only after UpdateCoins
        /// runs.
        /// </summary>
        private string _UserCoins = Converter.ToFormattedString(Convert.ToDouble(Settings.UserInfo.Coins));
        private string _UserDiamonds = Converter.ToFormattedString(Convert.ToDouble(Settings.UserInfo.Diamonds));

        public string UserCoins
        {
            get { return _UserCoins; }
            set { SetProperty(ref _UserCoins, value); }
        }

        public string UserDiamonds
        {
            get { return _UserDiamonds; }
            set { SetProperty(ref _UserDiamonds, value); }
        }

        /// <summary>
        /// Rereads both balances from Settings.UserInfo and assigns them through the properties so
        /// bound views are notified. It contains no await, so it completes synchronously.
        /// </summary>
        private async Task UpdateCoins()
        {
            UserDiamonds = Converter.ToFormattedString(Convert.ToDouble(Settings.UserInfo.Diamonds));
            UserCoins = Converter.ToFormattedString(Convert.ToDouble(Settings.UserInfo.Coins));
        }

        public DelegateCommand CloseGameCommand { get; }
        public DelegateCommand ClosePageCommand { get; }
        public DelegateCommand AddBoosterCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand PlayFuseCardCommand { get; }
        public DelegateCommand PlayCardBattleCommand { get; }
        public DelegateCommand CloseFtueCommand { get; }
        public DelegateCommand UpdateCurrentContestCommand { get; }
        public DelegateCommand JoinAvailableContestCommand { get; }
        public DelegateCommand JoinMoreContestCommand { get; }
        public DelegateCommand JoinNextTrainingCommand { get; }
        public DelegateCommand NavigeteLeaderboardsCommand { get; }
        public DelegateCommand InventoryUpgradeAllCommand { get; }

        public CustomPopupViewModel(BMTNavigationService navigationService, IAppTerminationService appTerminationService)
        {
            _navigationService = navigationService;
            this.appTerminationService = appTerminationService;

            // DelegateCommand takes a synchronous action, so each async lambda returns to its
            // caller at the first await and the rest of the method runs afterwards.
            CloseGameCommand = new DelegateCommand(async () => await CloseGame());
            CloseFtueCommand = new DelegateCommand(async () => await CloseFtue());
            ClosePageCommand = new DelegateCommand(async () => await CloseDeckPage());
            PlayFuseCardCommand = new DelegateCommand(async () => await PlayFuseCard());
            PlayCardBattleCommand = new DelegateCommand(async () => await PlayCardBattle());
            JoinMoreContestCommand = new DelegateCommand(async () => await JoinMoreContest());
            JoinNextTrainingCommand = new DelegateCommand(async () => await JoinNextTraining());
            NavigeteLeaderboardsCommand = new DelegateCommand(async () => await NavigateLeadeboard());
            UpdateCurrentContestCommand = new DelegateCommand(async () => await UpdateCurrentContest());
            JoinAvailableContestCommand = new DelegateCommand(async () => await JoinAvailableContest());
            // Only this command observes CanExecute. Close clears it while its navigation is
            // pending, so repeated taps cannot start extra back navigations.
            CloseTappedCommand = new DelegateCommand(async () => await Close()).ObservesCanExecute(() => CanExecute);
            // Sent with the sender typed as CustomPopupViewModel, unlike InventoryUpgradeAll,
            // which is cast to object. MessagingCenter matches subscribers on the sender type, so
            // each message reaches only receivers registered for that type.
            AddBoosterCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.DeckAddBooster));
            InventoryUpgradeAllCommand = new DelegateCommand(() => MessagingCenter.Send((object)this, MessagingEvents.InventoryUpgradeAll));
        }

        async Task CloseGame()
        {
            appTerminationService.Terminate();
        }

        /// <summary>
        /// Two back navigations are awaited in order, and the completion flag is set only after
        /// both have finished.
        /// </summary>
        async Task CloseFtue()
        {
            await _navigationService.BackNavigate();
            await _navigationService.BackNavigate();
            Settings.UserInfo.FtueCompleted = true;
        }

        async Task Close()
        {
            // Outside these two cases a tap does nothing and the popup stays open.
            if (Settings.UserInfo.FtueCompleted || Settings.IsFTUE) {
                CanExecute = false;
                await _navigationService.BackNavigate();
                CanExecute = true;
            }
        }

        /// <summary>
        /// Passes four view names to BackNavigate one after another, then asks the menu to select
        /// NewContests.
        /// </summary>
        async Task JoinMoreContest()
        {
            await _navigationService.BackNavigate("VirtualContestWon");
            await _navigationService.BackNavigate("VirtualContestLost");
            await _navigationService.BackNavigate("PromoteDemote");
            await _navigationService.BackNavigate("JoinContest");
            MessagingCenter.Send((object)this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.NewContests);
        }

        async Task JoinAvailableContest()
        {
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.JoinAvailableContest);
        }

        async Task UpdateCurrentContest()
        {
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.UpdateCurrentContest);
        }

        async Task JoinNextTraining()
        {
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.JoinNextTraining);
        }

        async Task NavigateLeadeboard()
        {
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.NavigateDivisonLeaderboard);
        }
        

        async Task PlayCardBattle()
        {
            await _navigationService.BackNavigate();
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.NavigateCardBattle);
        }

        async Task PlayFuseCard()
        {
            await _navigationService.BackNavigate();
            await _navigationService.BackNavigate();
            MessagingCenter.Send((object)this, MessagingEvents.NavigateFuseCard);
        }

        /// <summary>
        /// Like AddBoosterCommand, this sends with the concrete sender type rather than object.
        /// </summary>
        async Task CloseDeckPage()
        {
            await _navigationService.BackNavigate();
            MessagingCenter.Send(this, MessagingEvents.CloseDeckPage);
        }

        public override void Subscribe()
        {
            // The registration is keyed by this instance and removed in Unsubscribe. The handler
            // ignores the message payload.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.UpateWallet, async obj =>
            {
                await UpdateCoins();
            });
        }

        public override void Unsubscribe()
        {
            // Decided from the view name held by the navigation service in _lastView.
            if (_navigationService._lastView == "NFTAddressClaim")
                MessagingCenter.Send((object)this, MessagingEvents.ClaimNFTClosing);

            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.UpateWallet);
            // Runs only while the login-question flag is set and an IsGuest entry exists. The flag
            // is then cleared for guests and non-guests alike, so a later Unsubscribe skips this
            // block unless the flag is set again.
            if (Settings.IsLoginQuestion && Application.Current.Properties.ContainsKey("IsGuest"))
            {
                Settings.IsLoginQuestion = false;
                // The stored value is unboxed directly, so the IsGuest entry must hold a bool.
                if ((bool)Application.Current.Properties["IsGuest"])
                {
                    // For guests, the special-offers popup flag is cleared and IsLoginQuestion is
                    // recorded in application properties before the navigation message is sent.
                    Settings.IsSpecialOffersPopup = false;
                    App.Current.Properties["IsLoginQuestion"] = true;
                    MessagingCenter.Send((object)this, MessagingEvents.NavigateLoginQuestion);
                    return;
                }
            }
        }
    }
}
