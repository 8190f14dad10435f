/*
 * Represents a person card in the inventory list that can be added to a deck. Its AddCommand
 * publishes InventoryPersonAddTapped with this model as sender, with the sender type inferred as
 * DeckInventoryPersonBindingModel.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DeckInventoryPersonBindingModel : DeckPersonBindingModel
    {
        #region Fields

        public DelegateCommand _addCommand;

        #endregion

        #region Command

        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryPersonAddTapped)));

        #endregion
        public DeckInventoryPersonBindingModel()
        {

        }

        /// <summary>
        /// Runs both SetBindings calls first, person then inventory entry, so the assignments after
        /// them take precedence. Id is the inventory entry's id and PersonId is the person's own
        /// id. Coach is true when the person's type is Coach.
        /// </summary>
        public DeckInventoryPersonBindingModel(InventoryPersonDto inventoryPersonDto)
        {
            SetBindings(inventoryPersonDto.Person);
            SetBindings(inventoryPersonDto);
            CardType = CardType.Person;
            Id = inventoryPersonDto.Id;
            PersonId = inventoryPersonDto.Person.Id;
            GoalPoints = inventoryPersonDto.GoalPoints;
            Coach = inventoryPersonDto.Person.Type == PersonType.Coach;
        }

        /// <summary>
        /// Copies the display values of another binding. Here Coach is derived from RarityType
        /// being League5 rather than from a person type.
        /// </summary>
        public DeckInventoryPersonBindingModel(InventoryPersonTestBinding model)
        {
            CardType = CardType.Person;
            PersonId = model.PersonId;
            Name = model.Name;
            Copies = model.Copies;
            Id = model.Id;
            GoalPoints = model.GoalPoints;
            Image = model.Image;
            Team = model.Team;
            RequiredCopies = model.RequiredCopies;
            Rarity = model.Rarity;
            Upgradeable = model.Upgradeable;
            NextLevel = model.NextLevel;
            UpgradeBarIsVisible = model.UpgradeBarIsVisible;
            ProgressBarColumnSpan = model.ProgressBarColumnSpan;
            Average = model.Average;
            Coach = model.RarityType == PersonRarity.League5;
            LevelType = model.LevelType;
            RarityType = model.RarityType;
            PositionType = model.PositionType;
        }
    }
}
