using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views.Components.JoinContest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    /// <summary>
    /// Extends XAML <see cref="Grid"/>.
    /// </summary>
    public partial class JoinContest : Grid
    {
    }

    /// <summary>
    /// Extends <see cref="DataTemplateSelector"/>.
    /// </summary>
    public class JoinPersonDataSelector : DataTemplateSelector
    {
        /// <summary>
        /// Override OnSelectTemplate
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="container">Container</param>
        /// <returns>DataTemplate</returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Empty, Photo and Locked (the binding model's Player, CompetitionPlayer and LeaguePlayer)
            // get a template here; any other card type falls through
            // to the null return below.
            var cardType = (item as ContestPersonBindingModel).CardType;
            switch (cardType)
            {
                // Empty and Locked both show the locked card, so an empty slot looks the same as a
                // locked one.
                case CardType.Player:
                case CardType.Empty: return new DataTemplate(() =>
                {
                    return new CardLocked();
                });
                case CardType.CompetitionPlayer:
                case CardType.Photo: return new DataTemplate(() =>
                {
                    return new JoinPerson();
                });
                case CardType.LeaguePlayer:
                case CardType.Locked: return new DataTemplate(() =>
                {
                    return new CardLocked();
                });
            }
            // Reached for card types with no case above.
            return null;
        }
    }

    /// <summary>
    /// Extends <see cref="DataTemplateSelector"/>.
    /// </summary>
    public class JoinBoosterDataSelector : DataTemplateSelector
    {
        /// <summary>
        /// Override OnSelectTemplate
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="container">Container</param>
        /// <returns>DataTemplate</returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The as-cast gives null for an item of another type, and reading CardType from it
            // then throws.
            var contestBoosterBindingModel = item as ContestBoosterBindingModel;
            switch (contestBoosterBindingModel.CardType)
            {
                case CardType.Empty:
                case CardType.Locked:
                case CardType.LeagueBooster:
                    return new DataTemplate(() =>
                    {
                        return new CardLocked();
                    });
                // Photo and Booster cards are both shown as boosters; only the Automatic flag
                // chooses between them.
                case CardType.Photo:
                case CardType.Booster:
                case CardType.CompetitionBooster:
                    // A manual booster (Automatic false) gets JoinBooster; an automatic one falls
                    // through to JoinAutoBooster.
                    if (!contestBoosterBindingModel.Automatic)
                    {
                        return new DataTemplate(() =>
                        {
                            return new JoinBooster();
                        });
                    }
                    return new DataTemplate(() =>
                    {
                        return new JoinAutoBooster();
                    });
            }
            // Reached only for card types other than Empty, Locked, Photo and Booster (and the binding
            // model's LeagueBooster and CompetitionBooster).
            return null;
        }
    }
}
