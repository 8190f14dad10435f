/*
 * Builds the person deck's item template, where each item is a stack holding a view whose content
 * comes from the item's CardType through a converter looked up by key.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck.Persons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    public partial class DeckPersonTab : Grid
    {
        private DataTemplate CreatePersonDeckTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var cardContent = new ContentView();
                // If neither resource set has the key, FindConverter returns null and the binding
                // is made without a converter.
                cardContent.SetBinding(ContentView.ContentProperty,
                    new Binding(nameof(DeckPersonBindingModel.CardType), converter: FindConverter("PersonDeckContentConverter")));
                // The width extension is evaluated for each created item and is given a null
                // service provider.
                cardContent.HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "25" }).ProvideValue(null);

                layout.Children.Add(cardContent);
                return layout;
            });
        }

        private IValueConverter FindConverter(string key)
        {
            // This grid's resources are checked before the application's, so a local entry wins; a
            // found entry that isn't a converter yields null instead of falling through.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
                return value as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;

            return null;
        }
    }
}
