/*
 * Holds one inventory card as bindable properties for a Xamarin.Forms view, filled from a person
 * DTO and an inventory DTO. Each constructor calls the two SetBindings overloads in turn. Several
 * setters (LevelType, RarityType, Copies, IsEpic, UpgradePrice, Average) push derived display
 * values into other properties before raising their own change. Taps go out through
 * MessagingCenter; the info and upgrade taps first open a popup through the navigation service
 * resolved from the Prism container. CompareTo orders instances by the time their person data was
 * bound.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Prism;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryPersonTestBinding : BindingModelBase, IComparable
    {
        private bool _isNew;
        private int _copies;
        private string _team;
        private string _name;
        private int _goalPoints;
        private string _competition;
        private string _RarityShadowImage;
        private string _RarityRoundedLevelImage;
        private string _PersonPositionImage;
        private string _Position;
        private string _RarityAvgImage;
        private string _GpBackImage;
        private bool _IsEpic;
        private string _AverageText;
        private string _RarityLevelImage;
        private string _Level;
        private bool _IsMaxLevel;
        private double _Average;
        private DelegateCommand _TappedCommand;
        private long _Id;
        private DelegateCommand _UpgradeTappedCommand;
        private int _requiredCopies;
        /// <summary>
        /// Starts at 1 until SetBindings(InventoryPersonDto) computes it from the copy counts.
        /// </summary>
        private int _ProgressBarColumnSpan = 1;
        private bool _UpgradeBarIsVisible;
        private string _Image;
        private string _Rarity;
        private bool _Upgradeable;
        private DelegateCommand _InfoTappedCommand;
        private double _UpgradePrice;
        private int _NextLevel;
        private long _PersonId;
        private int? _UpgradeMinGoalPoints;
        private int? _UpgradeMaxGoalPoints;
        private string _UpgradePriceText;
        private bool _IsLegacy;
        private InventoryPersonLevel _LevelType;
        private PersonPosition _PositionType;
        private PersonRarity _RarityType;
        private string _GPText;

        public InventoryPersonLevel LevelType
        {
            get => _LevelType;

            // NextLevel, IsMaxLevel and the Level text are assigned before SetProperty. They are
            // therefore recomputed even when the value is unchanged, and listeners of LevelType
            // already see them updated. NextLevel is the enum's numeric value plus one.
            set
            {
                NextLevel = (int)value + 1;
                IsMaxLevel = value == InventoryPersonLevel.HighLevel;
                Level = InventoryPersonBindingModel.LevelTextConverter(value);
                SetProperty(ref _LevelType, value);
            }
        }

        public PersonPosition PositionType
        {
            get => _PositionType;

            set
            {
                Position = InventoryPersonBindingModel.PositionConverter(value);
                SetProperty(ref _PositionType, value);
            }
        }

        public PersonRarity RarityType
        {
            get => _RarityType;

            // Every rarity-dependent text and image is derived here from this one enum. The
            // position image is chosen by rarity, not by PositionType. IsEpic in turn sets GPText,
            // so one rarity assignment updates nine other properties.
            set
            {
                IsEpic = value == PersonRarity.Legendary;
                Rarity = InventoryPersonBindingModel.RarityTitleConverter(value);
                RarityAvgImage = InventoryPersonBindingModel.RarityAvgImageConverter(value);
                GpBackImage = InventoryPersonBindingModel.RarityGpBackImageConverter(value);
                RarityLevelImage = InventoryPersonBindingModel.RarityLevelImageConverter(value);
                PersonPositionImage = InventoryPersonBindingModel.PositionImageConverter(value);
                RarityShadowImage = InventoryPersonBindingModel.RarityShadowImageConverter(value);
                RarityRoundedLevelImage = InventoryPersonBindingModel.RarityRoundedLevelImageConverter(value);
                SetProperty(ref _RarityType, value);
            }
        }

        public string Team
        {
            get => _team;

            set => SetProperty(ref _team, value);
        }

        public bool New
        {
            get => _isNew;

            set => SetProperty(ref _isNew, value);
        }

        public string Name
        {
            get => _name;

            set => SetProperty(ref _name, value);
        }

        public string Image
        {
            get => _Image;

            set => SetProperty(ref _Image, value);
        }

        public int Copies
        {
            get => _copies;

            set
            {
                // The upgrade bar is hidden only when the count is exactly zero.
                UpgradeBarIsVisible = value != 0;
                SetProperty(ref _copies, value);
            }
        }

        public string Rarity
        {
            get => _Rarity;

            set => SetProperty(ref _Rarity, value);
        }

        public string Competition
        {
            get => _competition;

            set => SetProperty(ref _competition, value);
        }

        public double UpgradePrice
        {
            get => _UpgradePrice;

            set
            {
                // Keeps the display text in step with the numeric price on every assignment.
                UpgradePriceText = value.ToFormattedString();
                SetProperty(ref _UpgradePrice, value);
            }
        }

        public int GoalPoints
        {
            get => _goalPoints;

            set => SetProperty(ref _goalPoints, value);
        }

        public string RarityShadowImage
        {
            get => _RarityShadowImage;

            set => SetProperty(ref _RarityShadowImage, value);
        }

        public string RarityRoundedLevelImage
        {
            get => _RarityRoundedLevelImage;

            set => SetProperty(ref _RarityRoundedLevelImage, value);
        }

        public string PersonPositionImage
        {
            get => _PersonPositionImage;

            set => SetProperty(ref _PersonPositionImage, value);
        }

        public string Position
        {
            get => _Position;

            set => SetProperty(ref _Position, value);
        }

        public string RarityAvgImage
        {
            get => _RarityAvgImage;

            set => SetProperty(ref _RarityAvgImage, value);
        }

        public string GpBackImage
        {
            get => _GpBackImage;

            set => SetProperty(ref _GpBackImage, value);
        }

        public bool IsEpic
        {
            get => _IsEpic;

            set
            {
                // Picks the translation key "TM" when true and "GP" otherwise. Because RarityType
                // sets IsEpic, legendary cards get the "TM" label.
                GPText = value ? Translations.Get("TM") : Translations.Get("GP");
                SetProperty(ref _IsEpic, value);
            }
        }

        public int? UpgradeMaxGoalPoints
        {
            get => _UpgradeMaxGoalPoints;

            set => SetProperty(ref _UpgradeMaxGoalPoints, value);
        }

        public string GPText
        {
            get => _GPText;

            set => SetProperty(ref _GPText, value);
        }

        public string AverageText
        {
            get => _AverageText;

            set => SetProperty(ref _AverageText, value);
        }

        public string RarityLevelImage
        {
            get => _RarityLevelImage;

            set => SetProperty(ref _RarityLevelImage, value);
        }

        public string Level
        {
            get => _Level;

            set => SetProperty(ref _Level, value);
        }

        public int NextLevel
        {
            get => _NextLevel;

            set => SetProperty(ref _NextLevel, value);
        }

        public bool IsLegacy
        {
            get => _IsLegacy;

            set => SetProperty(ref _IsLegacy, value);
        }

        public bool IsMaxLevel
        {
            get => _IsMaxLevel;

            set => SetProperty(ref _IsMaxLevel, value);
        }

        public int ProgressBarColumnSpan
        {
            get => _ProgressBarColumnSpan;

            set => SetProperty(ref _ProgressBarColumnSpan, value);
        }

        public bool UpgradeBarIsVisible
        {
            get => _UpgradeBarIsVisible;

            set => SetProperty(ref _UpgradeBarIsVisible, value);
        }

        public string UpgradePriceText
        {
            get => _UpgradePriceText;

            set => SetProperty(ref _UpgradePriceText, value);
        }

        public int RequiredCopies
        {
            get => _requiredCopies;

            set => SetProperty(ref _requiredCopies, value);
        }

        public bool Upgradeable
        {
            get => _Upgradeable;

            set => SetProperty(ref _Upgradeable, value);
        }

        public int? UpgradeMinGoalPoints
        {
            get => _UpgradeMinGoalPoints;

            set => SetProperty(ref _UpgradeMinGoalPoints, value);
        }

        public double Average
        {
            get => _Average;

            set
            {
                // The fixed "en" culture keeps a period as decimal separator on every device, with
                // two decimals. For example, 3.5 becomes "3.50".
                AverageText = value.ToString("0.00", new System.Globalization.CultureInfo("en"));
                SetProperty(ref _Average, value);
            }
        }

        /// <summary>
        /// Created on first access and then reused. It sends this binding as the sender with no
        /// payload, so subscribers identify the card from the sender.
        /// </summary>
        public DelegateCommand TappedCommand =>
            _TappedCommand ?? (_TappedCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.InventoryPersonTapped);
            }));

        public DelegateCommand InfoTappedCommand =>
            _InfoTappedCommand ?? (_InfoTappedCommand = new DelegateCommand(async () =>
            {
                await PersonInfo();
            }));

        public DelegateCommand UpgradeTappedCommand =>
            _UpgradeTappedCommand ?? new DelegateCommand(async () =>
            {
                await PersonUpgrade();
            });

        public long Id
        {
            get => _Id;

            set => SetProperty(ref _Id, value);
        }

        public long PersonId
        {
            get => _PersonId;

            set => SetProperty(ref _PersonId, value);
        }

        /// <summary>
        /// FirstName and LastName are plain auto-properties without change notification, so bound
        /// views do not refresh if they are set after binding.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public double YLocation { get; internal set; }

        /// <summary>
        /// Set to local now in SetBindings(PersonDto); it is the only key CompareTo uses.
        /// </summary>
        public DateTime DateAdded { get; set; }

        /// <summary>
        /// Leaves every property at its default (ProgressBarColumnSpan 1, DateAdded
        /// DateTime.MinValue), so such instances sort before bound ones.
        /// </summary>
        public InventoryPersonTestBinding() { }

        /// <summary>
        /// Person data is bound first, then inventory details. Both overloads skip a null argument,
        /// but the inventory overload reads Person.Id on its DTO, so the inventory details need a
        /// Person.
        /// </summary>
        public InventoryPersonTestBinding(CardDto cardDto)
        {
            SetBindings(cardDto.Person);
            SetBindings(cardDto.InventoryPersonDetails);
        }

        /// <summary>
        /// Same order as the card constructor; the inventory DTO's Person is read by both calls.
        /// </summary>
        public InventoryPersonTestBinding(InventoryPersonDto inventoryPersonDto)
        {
            SetBindings(inventoryPersonDto.Person);
            SetBindings(inventoryPersonDto);
        }

        protected void SetBindings(PersonDto personDto)
        {
            // A null person leaves all person-derived properties untouched, DateAdded included.
            if (personDto != null)
            {
                DateAdded = System.DateTime.Now;
                // Prefers the player team and falls back to the manager team. The result is null
                // if neither exists or Teams is null.
                TeamDto teamDto = personDto?.Teams?.FirstOrDefault(t => t.Type == TeamType.Player) ?? personDto?.Teams?.FirstOrDefault(t => t.Type == TeamType.Manager);
                // Priority is Division, then Cup, then International. If none matches, Competition
                // ends up null.
                CompetitionDto competitionDto = personDto?.Competitions?.FirstOrDefault(t => t.Type == CompetitionType.Division) ?? personDto?.Competitions?.FirstOrDefault(t => t.Type == CompetitionType.Cup) ?? personDto?.Competitions?.FirstOrDefault(t => t.Type == CompetitionType.International);
                Competition = competitionDto?.Name;
                // For legendary persons the label is the competition area name plus the translated
                // league word, so without a competition it starts with a space. Others get the
                // upper-cased team name, or null.
                Team = (personDto.Rarity == PersonRarity.Legendary) ? $"{competitionDto?.Area?.Name} {Translations.Get("League")}" : teamDto?.Name?.ToUpper();
                FirstName = personDto.FirstName;
                LastName = personDto.LastName;
                // Unlike Team, a missing name becomes an empty string rather than null.
                Name = personDto.Name?.ToUpper() ?? "";
                // The image path is built from the person's external id.
                Image = $"https://images.example/playersv2/{personDto.ExternalId}.png";
                // Rarity is nullable and .Value throws InvalidOperationException when empty, so
                // the person DTO must carry a rarity. This assignment triggers the whole
                // RarityType cascade.
                RarityType = personDto.Rarity.Value;
                // Legendary persons are always shown as Trainer, whatever position the DTO holds.
                PositionType = (personDto.Rarity == PersonRarity.Legendary) ? PersonPosition.Trainer : personDto.Position;
            }
        }

        protected void SetBindings(InventoryPersonDto inventoryPersonDto)
        {
            // A null DTO leaves all inventory-derived properties at their current values.
            if (inventoryPersonDto != null)
            {
                Id = inventoryPersonDto.Id;
                // Dereferences Person, so a DTO without a Person throws here.
                PersonId = inventoryPersonDto.Person.Id;
                // Going through the property also updates UpgradeBarIsVisible.
                Copies = inventoryPersonDto.Copies;
                LevelType = inventoryPersonDto.Level;
                IsLegacy = inventoryPersonDto.IsLegacy;
                GoalPoints = inventoryPersonDto.GoalPoints;
                Upgradeable = inventoryPersonDto.IsUpgradable;
                // A missing price or required-copy count becomes 0.
                UpgradePrice = inventoryPersonDto.UpgradePrice.GetValueOrDefault();
                RequiredCopies = inventoryPersonDto.UpgradeRequiredCopies.GetValueOrDefault();
                UpgradeMinGoalPoints = inventoryPersonDto.UpgradeMinGoalPoints;
                UpgradeMaxGoalPoints = inventoryPersonDto.UpgradeMaxGoalPoints;
                // Must follow the Copies and RequiredCopies assignments, since it reads those
                // properties.
                ProgressBarColumnSpan = InventoryPersonBindingModel.ProgressBarColoumnSpanConverter(Copies, RequiredCopies);
                // For both trainer types the average is goal points / 100 + 1; for example, 250
                // gives 3.5, shown as "3.50". The double cast keeps the fraction, where integer
                // division would give 3. Other persons use AverageGoals, or 0 when absent.
                Average = inventoryPersonDto.Person.Type == PersonType.Trainer || inventoryPersonDto.Person.Type == PersonType.TrainerAtheletic ?
                    (double)inventoryPersonDto.GoalPoints / 100 + 1 :
                    inventoryPersonDto.Person.AverageGoals.HasValue ?
                    inventoryPersonDto.Person.AverageGoals.Value :
                    0d;
            }
        }

        private async Task PersonInfo()
        {
            // The popup gets the person id through MessagingCenter rather than navigation
            // parameters (null is passed). The message is sent only after the awaited navigation
            // completes.
            await (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService).Navigate(new PlayerInfo(), PageType.Popup, null, false);
            MessagingCenter.Send<object, long>(this, MessagingEvents.SetPlayerInfo, PersonId);
        }

        private async Task PersonUpgrade()
        {
            // Same pattern as PersonInfo, with the upgrade popup and the SetUpgradePerson message.
            await (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService).Navigate(new UpgradeDetailsPlayer(), PageType.Popup, null, false);
            MessagingCenter.Send<object, long>(this, MessagingEvents.SetUpgradePerson, PersonId);
        }

        public int CompareTo(object obj)
        {
            // Any instance sorts after null.
            if (obj == null) return 1;

            InventoryPersonTestBinding other = obj as InventoryPersonTestBinding;
            // Ascending by DateAdded, so cards bound earlier sort first.
            return this.DateAdded.CompareTo(other.DateAdded);
        }
    }
}
