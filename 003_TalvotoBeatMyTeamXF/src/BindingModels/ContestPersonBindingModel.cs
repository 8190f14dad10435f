/*
 * A contest player or coach card, built on InventoryPersonTestBinding. It is built either as a
 * placeholder for a lineup slot or from a ContestCards record. The index constructor chooses the
 * placeholder image, and mostly the card type, from the slot and the signed-in user's league
 * level. The record constructor and Update both go through SetBinding, which copies the card
 * fields and derives team, average and position. Tapping the card opens the PlayerInfo popup, then
 * broadcasts PersonId over MessagingCenter.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism;
using Prism.Commands;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestPersonBindingModel : InventoryPersonTestBinding
    {
        private bool _coach;
        public bool Captain
        {
            get => _captain;
            set => SetProperty(ref _captain, value);
        }
        public bool Coach
        {
            get => _coach;
            set => SetProperty(ref _coach, value);
        }
        public bool OnFire
        {
            get => _onFire;
            set => SetProperty(ref _onFire, value);
        }


        private bool _IsLoading;

        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }

        private int _Goal;

        public int Goal
        {
            get => _Goal;
            set => SetProperty(ref _Goal, value);
        }

        /// <summary>
        /// Public backing field for Captain.
        /// </summary>
        public bool _captain;
        private bool _onFire;
        public long _personId;

        private long _deckCardId;
        public long DeckCardId
        {
            get => _deckCardId;
            set => SetProperty(ref _deckCardId, value);
        }

        private CardType _cardType;
        public CardType CardType
        {
            get => _cardType;
            set => SetProperty(ref _cardType, value);
        }

        private DelegateCommand _TappedCommand;
        public DelegateCommand TappedCommand =>
            _TappedCommand ?? (_TappedCommand = new DelegateCommand(async () => await Tapped()));

        public ContestPersonBindingModel()
        {

        }

        /// <summary>
        /// Slot 0 is the coach slot; slots 6, 7 and 8 are league slots whose placeholder depends on
        /// Settings.UserInfo.LeagueLevel; every other index gets a plain player placeholder. Here
        /// Image is set to a literal name, not a translated key.
        /// </summary>
        public ContestPersonBindingModel(int index)
        {
            switch (index)
            {
                
                case 0:
                    CardType = CardType.Player;
                    
                    Image = "placeholder1Coach";
                    break;

                // In slot 6, Silver and higher get the plain player image; any other level gets
                // the bronze league placeholder with CardType LeaguePlayer.
                case 6: //Bronze
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Silver:
                        case LeagueLevel.Gold:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Platinum:
                            Image = "placeholder1Player";
                            break;

                        default:
                            CardType = CardType.LeaguePlayer;
                            Image = "placeholder2LeagueBronze";
                            break;
                    }
                    break;

                // In slot 7, Gold, Diamond and Platinum get a plain player; lower levels, Silver
                // for example, get the silver league placeholder.
                case 7: //Silver
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Gold:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Platinum:
                            CardType = CardType.Player;
                            Image = "placeholder1Player";
                            break;

                        default:
                            CardType = CardType.LeaguePlayer;
                            Image = "placeholder2LeagueSilver";
                            break;
                    }
                    break;

                // Slot 8 opens only to Diamond and Platinum; every other level shows the gold
                // league placeholder.
                case 8:
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Platinum:
                            CardType = CardType.Player;
                            Image = "placeholder1Player";
                            break;

                        default:
                            CardType = CardType.LeaguePlayer;
                            Image = "placeholder2LeagueGold";
                            break;
                    }
                    break;
                    
                default:
                    CardType = CardType.Player;
                    Image = "placeholder1Player";
                    break;
            }
        }

        /// <summary>
        /// The constructor and Update share SetBinding, so a new card and a refreshed card map the
        /// record the same way.
        /// </summary>
        public ContestPersonBindingModel(ContestCards contestCards)
        {
            SetBinding(contestCards);
        }

        public void Update(ContestCards contestCards)
        {
            SetBinding(contestCards);
        }

        /// <summary>
        /// Navigation is awaited before SetPlayerInfo is sent, so the PlayerInfo popup has been
        /// pushed before it receives PersonId.
        /// </summary>
        async Task Tapped()
        {

            await (PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService).Navigate(new PlayerInfo(),Enums.PageType.Popup);
            MessagingCenter.Send<object,long>(this, MessagingEvents.SetPlayerInfo, PersonId);
        }

        /// <summary>
        /// Maps a contest card record onto this card and marks it CompetitionPlayer.
        /// </summary>
        private void SetBinding(ContestCards contestCards)
        {
            Goal = 0;
            New = contestCards.New;
            CardType = CardType.CompetitionPlayer;
            Coach = contestCards.Coach;
            OnFire = contestCards.OnFire;
            Captain = contestCards.Captain;
            Name = contestCards.PlayerName;
            Copies = contestCards.CardCount;
            PersonId = contestCards.PlayerId;
            Id = contestCards.InventoryCardId;
            DeckCardId = contestCards.CardDeckId;
            // Goal was reset to 0 just above, so GoalPoints comes out 0 here whatever the card's
            // GP, for example 0 * 40 = 0.
            GoalPoints = Goal * contestCards.PlayerGp;

            // League-rarity cards show the current contest's competition area followed by the
            // translated word "League", read from ContestModel.ContestBindingModel. Other cards
            // show the player's team name.
            Team = contestCards.RarityType == PersonRarity.League ? ContestModel.ContestBindingModel.CompetitionArea + " " + Translations.Get("League") : contestCards.PlayerTeamName;
            RequiredCopies = contestCards.NextLevelRequirement;
            Image = contestCards.PlayerImageUrl;
            // For a coach, Average is derived from GP as GP / 100 + 1; for example, a PlayerGp of
            // 25 gives 1.25. Players use their average score.
            Average = contestCards.Coach ? contestCards.PlayerGp / 100.00 + 1 : contestCards.PlayerAvgScore;
            RarityType = contestCards.RarityType;
            LevelType = contestCards.PlayerLevelType;
            // League-rarity cards get UnknownPosition instead of the record's position.
            PositionType = RarityType == PersonRarity.League ? PersonPosition.UnknownPosition : contestCards.PersonPositionType;
        }
    }
}
