/*
 * Represents one person slot of a deck, with index 0 as the coach slot, on top of the display
 * values it inherits. CardType tells the view what the slot holds: Person for a filled card,
 * PlayerCard for an open placeholder and Player for a placeholder locked behind a league. A slot
 * starts as a placeholder chosen from its index. The Update overloads fill it from contest data,
 * from another slot or from an inventory card, and Remove turns it back into a placeholder. Its
 * commands do no work themselves; they publish MessagingCenter messages with the slot as sender.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DeckPersonBindingModel : InventoryPersonTestBinding
    {

        #region Fields
        private bool _IsLoading;
        private bool _added;
        private bool _coach;
        public bool _captain;
        private double _Goal;
        private bool _goalVisible;
        private CardType _cardType;
        /// <summary>
        /// Commands are created on the first read of their property and cached in these fields.
        /// </summary>
        private DelegateCommand _tappedCommand;
        private DelegateCommand _removeCommand;
        private DelegateCommand _captainCommand;
        private DelegateCommand _doubleTappedCommand;

        #endregion

        #region Properties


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

        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }
        public bool Added
        {
            get => _added;
            set => SetProperty(ref _added, value);
        }
        public double Goal
        {
            get => _Goal;
            set => SetProperty(ref _Goal, value);
        }

        public bool GoalVisible
        {
            get => _goalVisible;
            set => SetProperty(ref _goalVisible, value);
        }

        public CardType CardType
        {
            get => _cardType;
            set => SetProperty(ref _cardType, value);
        }

        #endregion

        #region Command

        /// <summary>
        /// MessagingCenter infers the sender type as DeckPersonBindingModel for these messages,
        /// also for a DeckInventoryPersonBindingModel instance, so subscribers must use that type
        /// to receive them.
        /// </summary>
        public DelegateCommand RemoveCommand => _removeCommand ?? (_removeCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryPersonRemoveTapped)));

        public DelegateCommand CaptainCommand => _captainCommand ?? (_captainCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryPersonCaptainTapped)));

        public DelegateCommand TappedCommand => _tappedCommand ?? (_tappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryPersonTapped)));

        public DelegateCommand DoubleTappedCommand => _doubleTappedCommand ?? (_doubleTappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryPersonDoubleTapped)));

        #endregion

        /// <summary>
        /// Turns a slot back into the placeholder its index calls for, using the same league rules
        /// as the index constructor. Slots 6 to 8 read Settings.UserInfo.LeagueLevel without the
        /// constructor's null check, so user info must be loaded before removing from those slots.
        /// </summary>
        public void Remove(int index)
        {
            // Added and Captain are cleared for every slot.
            Added = false;
            Captain = false;
            switch (index)
            {
                case 0:
                    CardType = CardType.PlayerCard;
                    Image = "placeholder1Coach";
                    break;
                case 6:
                    // The league is read at removal time, so the image follows the user's current
                    // league rather than the one at construction.
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        // Slot 6 opens from Bronze up, as slots 7 and 8 do from Silver and Gold.
                        case LeagueLevel.Bronze:
                        case LeagueLevel.Silver:
                        case LeagueLevel.Gold:
                        case LeagueLevel.Master:
                        case LeagueLevel.GrandMaster:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Elite:
                            CardType = CardType.PlayerCard;
                            Image = "placeholder1Player";
                            break;
                        // A league level outside the listed ones keeps slot 6 locked.
                        default:
                            CardType = CardType.Player;
                            Image = "placeholder2LeagueBronze";
                            break;
                    }
                    break;
                case 7:
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Silver:
                        case LeagueLevel.Gold:
                        case LeagueLevel.Master:
                        case LeagueLevel.GrandMaster:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Elite:
                            CardType = CardType.PlayerCard;
                            Image = "placeholder1Player";
                            break;
                        case LeagueLevel.Bronze:
                        default:
                            CardType = CardType.Player;
                            Image = "placeholder2LeagueSilver";
                            break;
                    }
                    break;
                case 8:
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Gold:
                        case LeagueLevel.Master:
                        case LeagueLevel.GrandMaster:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Elite:
                            CardType = CardType.PlayerCard;
                            Image = "placeholder1Player";
                            break;
                        case LeagueLevel.Bronze:
                        case LeagueLevel.Silver:
                        default:
                            CardType = CardType.Player;
                            Image = "placeholder2LeagueGold";
                            break;
                    }
                    break;
                // Slots 1 to 5, and any index not listed, become an open player placeholder.
                default:
                    CardType = CardType.PlayerCard;
                    Image = "placeholder1Player";
                    Added = false;
                    Captain = false;
                    break;
            }
        }

        public DeckPersonBindingModel()
        {

        }

        /// <summary>
        /// Index 0 is the coach slot and 1 to 5 are always-open player slots. Slots 6, 7 and 8
        /// unlock at Bronze, Silver and Gold, the leagues their locked images name. Any other index
        /// leaves the defaults.
        /// </summary>
        public DeckPersonBindingModel(int index)
        {
            // Without user info no league is known, so slots 6 to 8 always show their locked
            // images.
            if(Settings.UserInfo == null)
            {
                switch (index)
                {
                    default:
                        break;
                    case 0:
                        CardType = CardType.PlayerCard;
                        Image = "placeholder1Coach";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        CardType = CardType.PlayerCard;
                        Image = "placeholder1Player";
                        break;
                    case 6:
                        CardType = CardType.Player;
                        Image = "placeholder2LeagueBronze";
                        break;
                    case 7:
                        CardType = CardType.Player;
                        Image = "placeholder2LeagueSilver";
                        break;
                    case 8:
                        CardType = CardType.Player;
                        Image = "placeholder2LeagueGold";
                        break;
            }
        }
            else
            {
                // With user info, slots 0 to 5 are set exactly as without it; only slots 6 to 8
                // depend on the league.
                switch (index)
                {
                    default:
                        break;
                    case 0:
                        CardType = CardType.PlayerCard;
                        Image = "placeholder1Coach";
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        CardType = CardType.PlayerCard;
                        Image = "placeholder1Player";
                        break;
                    case 6:
                        switch (Settings.UserInfo.LeagueLevel)
                        {
                            // Slot 6 opens from Bronze up, as slots 7 and 8 do from Silver and Gold.
                            case LeagueLevel.Bronze:
                            case LeagueLevel.Silver:
                            case LeagueLevel.Gold:
                            case LeagueLevel.Master:
                            case LeagueLevel.GrandMaster:
                            case LeagueLevel.Diamond:
                            case LeagueLevel.Elite:
                                CardType = CardType.PlayerCard;
                                Image = "placeholder1Player";
                                break;
                            // A level outside the listed ones shows the locked bronze image.
                            default:
                                CardType = CardType.Player;
                                Image = "placeholder2LeagueBronze";
                                break;
                        }
                        break;
                    case 7:
                        switch (Settings.UserInfo.LeagueLevel)
                        {
                            case LeagueLevel.Silver:
                            case LeagueLevel.Gold:
                            case LeagueLevel.Master:
                            case LeagueLevel.GrandMaster:
                            case LeagueLevel.Diamond:
                            case LeagueLevel.Elite:
                                CardType = CardType.PlayerCard;
                                Image = "placeholder1Player";
                                break;
                            case LeagueLevel.Bronze:
                            default:
                                CardType = CardType.Player;
                                Image = "placeholder2LeagueSilver";
                                break;
                        }
                        break;
                    case 8:
                        switch (Settings.UserInfo.LeagueLevel)
                        {
                            case LeagueLevel.Gold:
                            case LeagueLevel.Master:
                            case LeagueLevel.GrandMaster:
                            case LeagueLevel.Diamond:
                            case LeagueLevel.Elite:
                                CardType = CardType.PlayerCard;
                                Image = "placeholder1Player";
                                break;
                            case LeagueLevel.Bronze:
                            case LeagueLevel.Silver:
                            default:
                                CardType = CardType.Player;
                                Image = "placeholder2LeagueGold";
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Fills the slot from contest data. UpgradeBarIsVisible is computed from the new
        /// card count.
        /// </summary>
        public void Update(ContestCards contestCards)
        {
            // Added is cleared here; only the inventory Update overload sets it.
            Added = false;
            CardType = CardType.Person;
            Coach = contestCards.Coach;
            Captain = contestCards.Captain;
            Name = contestCards.PlayerName; 
            PersonId = contestCards.PlayerId;
            UpgradeBarIsVisible = contestCards.CardCount != 0;
            Id = contestCards.InventoryCardId;
            GoalPoints = contestCards.PlayerGp;
            Image = contestCards.PlayerImageUrl;
            // NextLevel is one above the numeric value of PlayerLevelType, so a level stored as 2
            // gives 3.
            NextLevel = (int)contestCards.PlayerLevelType + 1;
            // IsMaxLevel is true only for level M.
            IsMaxLevel = contestCards.PlayerLevelType == InventoryPersonLevel.M;
            // League5 cards are labelled with the contest's competition area followed by the
            // translated word for League, so an area "North" gives "North " plus that word. If
            // ContestModel.ContestBindingModel is null, the area part is empty and the text starts
            // with the space.
            Team = contestCards.RarityType == PersonRarity.League5 ? ContestModel.ContestBindingModel?.CompetitionArea + " " + Translations.Get("League") : contestCards.PlayerTeamName;
            // Copies and RequiredCopies are set before Upgradeable and ProgressBarColumnSpan
            // because both of those read the new values.
            Copies = contestCards.CardCount;
            RequiredCopies = contestCards.NextLevelRequirement;
            // Upgradeable needs a nonzero requirement that Copies reaches. RequiredCopies 10 with
            // Copies 12 or 10 gives true, with Copies 8 it gives false, and RequiredCopies 0
            // always gives false.
            Upgradeable = RequiredCopies != 0 && !(RequiredCopies > Copies);
            // The bar width comes from the shared converter on InventoryPersonBindingModel, given
            // the copies owned and required.
            ProgressBarColumnSpan = InventoryPersonBindingModel.ProgressBarColoumnSpanConverter(Copies, RequiredCopies);
            // Coaches show an average derived from goal points, PlayerGp / 100 + 1 computed in
            // floating point, so 250 gives 3.5. Players show PlayerAvgScore.
            Average = contestCards.Coach ? contestCards.PlayerGp / 100d + 1d : contestCards.PlayerAvgScore;
            RarityType = contestCards.RarityType;
            LevelType = contestCards.PlayerLevelType;
            // League5 cards get the League position instead of the card's own position type.
            PositionType = contestCards.RarityType == PersonRarity.League5 ? PersonPosition.League : contestCards.PersonPositionType;
        }

        /// <summary>
        /// Copies every display value of another slot into this one, including Coach and Captain.
        /// Added is cleared, and CardType is set to Person rather than copied.
        /// </summary>
        public void Update(DeckPersonBindingModel model)
        {
            Added = false;
            PersonId = model.PersonId;
            CardType = CardType.Person;
            Coach = model.Coach;
            Captain = model.Captain;
            Name = model.Name; 
            Copies = model.Copies;
            Id = model.Id;
            GoalPoints = model.GoalPoints;
            Image = model.Image;
            Position = model.Position;
            Team = model.Team;
            RequiredCopies = model.RequiredCopies;
            Rarity = model.Rarity;
            // Derived images and texts such as the rarity images, AverageText and UpgradePriceText
            // are copied as they are, not recomputed, so they match the source slot's values at
            // the time of copying.
            RarityAvgImage = model.RarityAvgImage;
            GpBackImage = model.GpBackImage;
            RarityLevelImage = model.RarityLevelImage;
            PersonPositionImage = model.PersonPositionImage;
            RarityShadowImage = model.RarityShadowImage;
            RarityRoundedLevelImage = model.RarityRoundedLevelImage;
            Level = model.Level;
            IsMaxLevel= model.IsMaxLevel;
            Upgradeable = model.Upgradeable;
            NextLevel = model.NextLevel;
            UpgradeBarIsVisible = model.UpgradeBarIsVisible;
            ProgressBarColumnSpan = model.ProgressBarColumnSpan;
            Average = model.Average;
            AverageText = model.AverageText;
            UpgradePriceText = model.UpgradePriceText;
            RarityType = model.RarityType;
            LevelType = model.LevelType;
            PositionType = model.PositionType;
        }

        /// <summary>
        /// Does the same copy as the overload above, but from an inventory card, and sets Added to
        /// true on this slot. The booster slot's inventory Update instead marks the source model.
        /// </summary>
        public void Update(DeckInventoryPersonBindingModel model)
        {
            CardType = CardType.Person;
            Added = true;
            PersonId = model.PersonId;
            Coach = model.Coach;
            Captain = model.Captain;
            Name = model.Name;
            Copies = model.Copies;
            Id = model.Id;
            GoalPoints = model.GoalPoints;
            Image = model.Image;
            Position = model.Position;
            Team = model.Team;
            RequiredCopies = model.RequiredCopies;
            Rarity = model.Rarity;
            RarityAvgImage = model.RarityAvgImage;
            GpBackImage = model.GpBackImage;
            RarityLevelImage = model.RarityLevelImage;
            PersonPositionImage = model.PersonPositionImage;
            RarityShadowImage = model.RarityShadowImage;
            RarityRoundedLevelImage = model.RarityRoundedLevelImage;
            Level = model.Level;
            IsMaxLevel= model.IsMaxLevel;
            Upgradeable = model.Upgradeable;
            NextLevel = model.NextLevel;
            UpgradeBarIsVisible = model.UpgradeBarIsVisible;
            ProgressBarColumnSpan = model.ProgressBarColumnSpan;
            Average = model.Average;
            AverageText = model.AverageText;
            UpgradePriceText = model.UpgradePriceText;
            RarityType = model.RarityType;
            LevelType = model.LevelType;
            PositionType = model.PositionType;
        }
    }
}
