using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Xamarin.Forms;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// Rules of the deck and of buying with diamonds, through the view models the app builds from
    /// its container, with its services talking to the game-server stand-in. Actions arrive as the
    /// views send them (the cards' commands, MessagingCenter); answers are read from the message
    /// modal the view models raise.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class ViewModelRulesTests : IClassFixture<PhoneFixture>
    {
        [Fact]
        public async Task Deck_AddingAPlayerWithEveryPlayerSlotTaken_SaysNoEmptySlot()
        {
            var (deck, cards) = await OpenDeck();
            try
            {
                // Slot 0 is the coach's; every open player slot after it holds a card.
                var open = deck.Model.PersonCarouselModel.DeckPersons.Skip(1).Where(p => p.CardType == CardType.PlayerCard).ToList();
                foreach (var slot in open)
                    slot.Update(cards[0]);

                var modal = await ModalAfter(() => cards[1].AddCommand.Execute());

                Assert.Equal(Translations.Get("No empty slot"), modal.Message);
                Assert.Equal(open.Count, deck.Model.PersonCarouselModel.DeckPersons.Count(p => p.CardType == CardType.Person));
            }
            finally { deck.Unsubscribe(); }
        }

        [Fact]
        public async Task Deck_AddingACoachWhileSlotZeroHoldsOne_SaysYouAlreadyHaveCoach()
        {
            var (deck, cards) = await OpenDeck();
            try
            {
                cards[0].Coach = cards[1].Coach = true;
                deck.Model.PersonCarouselModel.DeckPersons[0].Update(cards[0]);

                var modal = await ModalAfter(() => cards[1].AddCommand.Execute());

                Assert.Equal(Translations.Get("You already have coach"), modal.Message);
                Assert.Equal(cards[0].Id, deck.Model.PersonCarouselModel.DeckPersons[0].Id);
            }
            finally { deck.Unsubscribe(); }
        }

        [Fact]
        public async Task Deck_RemovingTheLastPlayer_SaysTheLineupCannotBeEmptyAndKeepsIt()
        {
            var (deck, cards) = await OpenDeck();
            try
            {
                var slot = deck.Model.PersonCarouselModel.DeckPersons[1];
                slot.Update(cards[0]);

                var modal = await ModalAfter(() => slot.RemoveCommand.Execute());

                Assert.Equal(Translations.Get("Your lineup cannot be empty"), modal.Message);
                Assert.Equal(CardType.Person, slot.CardType);
                Assert.Equal(cards[0].Id, slot.Id);
            }
            finally { deck.Unsubscribe(); }
        }

        [Fact]
        public async Task Deck_AtGoldTheLeagueSlotsAreOpen_AndRemovingTheFirstOfFourBoostersEmptiesTheLastSlot()
        {
            var (deck, _) = await OpenDeck(LeagueLevel.Gold);
            try
            {
                // The bronze, silver and gold slots: players 6 to 8, boosters 2 and 3.
                Assert.All(deck.Model.PersonCarouselModel.DeckPersons.Skip(6), p => Assert.Equal(CardType.PlayerCard, p.CardType));
                var slots = deck.Model.BoosterCarouselModel.DeckBoosters;
                Assert.Equal(4, slots.Count(b => b.CardType == CardType.PlayerCard));
                deck.Model.BoosterCarouselModel.DeckBoosterSelected = new DeckBoosterSelected();
                for (var i = 0; i < slots.Count; i++)
                {
                    var booster = new DeckInventoryBoosterBindingModel { Id = 100 + i, Copies = 0, InventoryBooster = new InventoryBoosterDto { Id = 100 + i } };
                    deck.Model.BoosterCarouselModel.InventoryBoosters.Add(booster);
                    slots[i].Update(booster);
                }

                slots[0].RemoveCommand.Execute();
                for (var waited = 0; waited < 10000 && slots[0].Id != 101; waited += 50)
                    await Task.Delay(50);

                Assert.Equal(new long[] { 101, 102, 103 }, slots.Take(3).Select(b => b.Id));
                Assert.Equal(3, slots.Count(b => b.CardType == CardType.ContestBooster));
                Assert.Equal(CardType.PlayerCard, slots[3].CardType);
            }
            finally { deck.Unsubscribe(); }
        }

        [Fact]
        public async Task Deck_BuyingTheMissingCoinsWithTooFewDiamonds_OffersTheShop()
        {
            var (deck, _) = await OpenDeck();
            try
            {
                // More coins than the user's diamonds can pay for, as an upgrade that ran short
                // leaves them in MissingCoins for the MissingCoins popup's buy button.
                deck.Model.MissingCoins = (Settings.UserInfo.Diamonds + 1) * 1000;

                var modal = await ModalAfter(() => deck.BuyCoinCommand.Execute());

                Assert.Equal(Translations.Get("No_Enough_Dimond"), modal.Message);
                Assert.True(modal.IsGoShop);
            }
            finally { deck.Unsubscribe(); }
        }

        [Fact]
        public async Task PackInfo_BuyingAPackDearerThanTheDiamondsHeld_OffersTheShop()
        {
            var container = RunningApp.Container;
            await SignInAsGuest(container);
            var packs = await container.Resolve<IPackService>().GetPurchasable((int)Settings.UserInfo.LeagueLevel);
            var dearest = packs.OrderByDescending(p => p.PurchasePrice).First();
            Assert.True(dearest.PurchasePrice > Settings.UserInfo.Diamonds);
            var info = (PackInfoViewModel)container.Resolve(typeof(PackInfoViewModel));
            info.Subscribe();
            try
            {
                // An unowned pack tapped in the shop or inventory reaches the popup this way.
                MessagingCenter.Send(new InventoryPackBindingModel(dearest), MessagingEvents.SetPackInfo);

                var modal = await ModalAfter(() => info.BuyTappedCommand.Execute());

                Assert.Equal((int)dearest.PurchasePrice, info.Model.Cost);
                Assert.Equal(Translations.Get("No_Enough_Dimond"), modal.Message);
                Assert.True(modal.IsGoShop);
            }
            finally { info.Unsubscribe(); }
        }

        /// <summary>
        /// A fresh guest's deck for a real (not training) contest, as Contests opens it: the contest
        /// is the shared ContestModel's, the view model comes from the app's container, and the
        /// person tab hands it the two selection overlays. The cards are two of the guest's own
        /// player cards, from the opened starter pack.
        /// </summary>
        private static async Task<(DeckViewModel, DeckInventoryPersonBindingModel[])> OpenDeck(LeagueLevel? league = null)
        {
            var container = RunningApp.Container;
            var userId = await SignInAsGuest(container);
            if (league != null)
                Settings.UserInfo.LeagueLevel = league.Value;
            // The deck builds its booster slots from the booster cache, which the app's start fills.
            await container.Resolve<IInventoryBoostersCachingService>().Init();
            await container.Resolve<IInventoryService>().OpenStarterPackAsync(new OpenPackDto { UserId = userId });
            var persons = await container.Resolve<IInventoryService>().GetPersons(userId, int.MaxValue, 0);

            ContestModel.ContestBindingModel = new ContestBindingModel();
            var deck = (DeckViewModel)container.Resolve(typeof(DeckViewModel));
            deck.Model.Matches = new ObservableCollection<MatchBindingModel>();
            deck.Model.PersonCarouselModel.DeckPersonSelected = new DeckPersonSelected();
            deck.Model.PersonCarouselModel.DeckInventoryPersonSelected = new DeckInventoryPersonSelected();
            deck.Subscribe();
            // Player cards: a starter pack may also hold a coach, which takes the coach's slot.
            return (deck, persons.Where(p => p.Person.Type == PersonType.Player).Take(2).Select(p => new DeckInventoryPersonBindingModel(p)).ToArray());
        }

        /// <summary>Logs a new guest in and loads its user info, as the app's start does.</summary>
        private static async Task<long> SignInAsGuest(IContainerProvider container)
        {
            var login = await container.Resolve<IUserAccountService>().Login(Guid.NewGuid().ToString(), "en", "GooglePlay");
            Settings.UserInfo = await container.Resolve<IUserService>().GetInfo(login.LoginProfile.UserId);
            return login.LoginProfile.UserId;
        }

        /// <summary>The message modal that the action raises first.</summary>
        private static async Task<MessageModel> ModalAfter(Action action)
        {
            var shown = new TaskCompletionSource<MessageModel>();
            var listener = new object();
            MessagingCenter.Subscribe<object, MessageModel>(listener, MessagingEvents.SetMessageModal, (s, m) => shown.TrySetResult(m));
            try
            {
                action();
                return await shown.Task.WaitAsync(TimeSpan.FromSeconds(30));
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, MessageModel>(listener, MessagingEvents.SetMessageModal);
            }
        }

        /// <summary>
        /// The app as the phone starts it: its container holds what App.RegisterTypes registers, and
        /// its settings point the services at the game-server stand-in. Xamarin.Forms' platform (the
        /// phone stand-in's Forms.Init) has to be in place before the first use.
        /// </summary>
        private static class RunningApp
        {
            private static readonly Lazy<IContainerProvider> _container =
                new Lazy<IContainerProvider>(() => (Application.Current as PrismApplicationBase ?? new App()).Container);

            public static IContainerProvider Container => _container.Value;
        }
    }
}
