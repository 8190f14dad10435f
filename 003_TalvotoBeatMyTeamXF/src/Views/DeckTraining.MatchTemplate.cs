/*
 * Supplies part of the DeckTraining grid: factories for Binding objects on contest winnings
 * properties, and a data template that builds Match views.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Plugin.InAppBilling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable enable

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class DeckTraining : Grid
    {
        /// <summary>
        /// Each call returns a new Binding, so no instance is shared between controls; Amount and
        /// PrizeTypeId write edits back to the model, while IsGP only reads from it.
        /// </summary>
        private static class ContestWinningsBindings
        {
            internal static Binding Amount()
            {
                return new Binding(nameof(ContestWinningsBindingModel.Amount), BindingMode.TwoWay);
            }

            internal static Binding PrizeTypeId()
            {
                return new Binding(nameof(ContestWinningsBindingModel.PrizeTypeId), BindingMode.TwoWay);
            }

            internal static Binding IsGP()
            {
                return new Binding(nameof(ContestWinningsBindingModel.IsGP), BindingMode.OneWay);
            }
        }

        /// <summary>
        /// The lambda runs once per realized item, so each item gets its own Match.
        /// </summary>
        private static DataTemplate CreateMatchTemplate()
        {
            return new DataTemplate(() => new Match());
        }
    }
}
