/*
 * Provides two display strings for a leaderboard profile view, each built from a count on the view
 * model's Model. The getter reads the count through GetProp and prefixes the translated UI_Max
 * label, falling back to a question mark when the read does not succeed. The setter writes through
 * SetProp and raises a change notification for the property.
 */
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaderboardProfile : ContentView
    {
        #region A Bindings

        #region Max Cards

        public string MaxCards
        {
            get
            {
                // The null-conditional chain passes a missing Vm or Model to GetProp instead of
                // throwing. Only a successful result is formatted, so a count of 12 becomes
                // "<UI_Max text>: 12" in the current culture.
                if (GetProp(Vm, _=>_?.Model?.Cards) is var card && card.IsSuccess)
                {
                    return $"{Translations.Get("UI_Max")}: {card.Value.ToString(CultureInfo.CurrentCulture)}";
                }
                else
                {
                    return $"{Translations.Get("UI_Max")}: ?";
                }
            }
            set
            {
                // A null value is stored as 0.
                SetProp(Vm, (_, v) => _.Model.Cards = v ?? 0);
                // Raised after the write so bindings reread the getter and show the new count.
                OnPropertyChanged();
            }
        }
        #endregion

        #region Max Joins
        public string MaxJoins
        {
            get
            {
                // Same pattern as MaxCards, reading Joins instead of Cards.
                if (GetProp(Vm, _ => _?.Model?.Joins) is var card && card.IsSuccess)
                {
                    return $"{Translations.Get("UI_Max")}: {card.Value.ToString(CultureInfo.CurrentCulture)}";
                }
                else
                {
                    return $"{Translations.Get("UI_Max")}: ?";
                }
            }
            set
            {
                SetProp(Vm, (_, v) => _.Model.Joins = v ?? 0);
                OnPropertyChanged();
            }
        }
        #endregion
        #endregion
    }
}
