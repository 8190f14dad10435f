using BeatMyTeam.Services;
using BeatMyTeam.Services.Models;
using Talvoto.BeatMyTeam.API.DTOs.Common;
using Talvoto.BeatMyTeam.API.DTOs.Inventory;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Constants;
using Talvoto.BeatMyTeam.XF.ExtensionsMethods;
using Talvoto.BeatMyTeam.XF.Services.Navigation;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck;
using Talvoto.BeatMyTeam.XF.Views.Popup.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Commands;
using Talvoto.BeatMyTeam.XF.Views.Components.Components.Inventory;
using Prism.Events;
using Talvoto.BeatMyTeam.XF.BindingModels.SignalR;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Essentials;
using Talvoto.BeatMyTeam.XF.Views.Popup.DailyReward;
using Talvoto.BeatMyTeam.XF.Helpers.Enums;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Deck : ContentView
    {
        public Deck()
        {
            InitializeComponent ();
            var dataTempalateSelector = new DeckBindingDataTempalateSelector();
            // The selector must be set in code after InitializeComponent, because the carousel it
            // is assigned to only exists once the XAML is loaded.
            this.CarouselViewPersons.ItemTemplate = dataTempalateSelector;
        }
    }

    /// <summary>
    /// Kiest het template voor de personen- of boostertab
    /// </summary>
    public class DeckBindingDataTempalateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Kiest het template voor de personen- of boostertab
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Matches the exact runtime type only, so a subclass of either binding model falls
            // through and gets no template.
            if (item.GetType() == typeof(DeckPersonCarouselBindingModel))
            {
                // A new DataTemplate and a new tab view are created on every selection, so each
                // carousel item builds its own tab.
                return new DataTemplate(() =>
                {
                    return new DeckPersonTab();
                });
            }
            else if (item.GetType() == typeof(DeckBoosterCarouselBindingModel))
            {
                return new DataTemplate(() =>
                {
                    return new DeckBoosterTab();
                });
            }
            // Any other item type, including a null item, which would throw at GetType above, gets
            // no template.
            return null;
        }

    }
}
