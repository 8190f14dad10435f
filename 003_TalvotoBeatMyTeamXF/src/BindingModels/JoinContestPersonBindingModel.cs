/*
 * Extends DeckPersonBindingModel with two nullable contest values, Goal and GoalPoints, whose
 * setters go through SetProperty, and an Update method that takes a contest DeckPersonDto and
 * copies its Id into the inherited Id.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class JoinContestPersonBindingModel: DeckPersonBindingModel
    {
        private double? _Goal;
        public double? Goal { get => _Goal; set => SetProperty(ref _Goal , value); }
        private double? _GoalPoints;
        public double? GoalPoints { get => _GoalPoints; set => SetProperty(ref _GoalPoints , value); }

        public void Update(API.DTOs.ContestService.DeckPersonDto model)
        {

            if(model.InventoryPerson?.Person?.Teams?.FirstOrDefault(t=>t.Type==API.DTOs.Enums.TeamType.Club) is null)
                model.InventoryPerson?.Person?.Teams?.FirstOrDefault(t => t.Type == API.DTOs.Enums.TeamType.National);
            if(model.InventoryPerson?.Person?.Competitions?.FirstOrDefault(t => t.Type == API.DTOs.Enums.CompetitionType.NationalChampionship) is null)
                model.InventoryPerson?.Person?.Competitions?.FirstOrDefault(t => t.Type == API.DTOs.Enums.CompetitionType.InternationalChampionship);

            // Id is the only property Update assigns, so Goal and GoalPoints keep whatever values
            // they held before the call.
            Id = model.Id;
        }
    }
}
