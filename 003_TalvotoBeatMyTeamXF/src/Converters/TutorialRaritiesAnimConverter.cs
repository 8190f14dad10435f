/*
 * Plays a tutorial sequence on the StackLayout passed as ConverterParameter. Its first child is a
 * person StackLayout, and each later child is a Grid holding an inner rarity Grid and a Label. On
 * true, the person fades in. Each rarity grid then fades and slides while a Grid named "person",
 * found through the parent, dims. Finally the labels fade in one by one. false resets all of them
 * to transparent, and the bool is returned unchanged.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class TutorialRaritiesAnimConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as StackLayout;

            if ((bool)value)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //animate person
                    await Task.Delay(250);

                    var personFrame = view.Children[0] as StackLayout;
                    var personGridParent = view.Parent;
                    var personGrid = personGridParent.FindByName<Grid>("person");

                    await personFrame.FadeTo(1, 500);

                    

                    for(int i = 1; i < view.Children.Count; i++)
                    {
                        //animate surrounding grids
                        var rarityGrid = (view.Children[i] as Grid).Children[0] as Grid;

                        // This fade is not awaited, so it runs alongside the 500 ms slide of the
                        // same grid.
                        rarityGrid?.FadeTo(1, 500);

                        // The slide moves X to -10 screen units and Y to 0, which also removes the
                        // 10-unit Y offset set on reset.
                        await rarityGrid.TranslateTo(Converter.ToScreenWidth(-10), 0, 500);

                        // After the first rarity, personGrid is already at 0.25, so later calls
                        // only add a 250 ms wait.
                        await personGrid.FadeTo(0.25, 250);
                    }

                    // Labels start only after every grid is done, at 500 ms each. With three
                    // rarities the whole sequence takes about 4.5 s (250 + 500 + 3×750 + 3×500
                    // ms).
                    for (int i = 1; i < view.Children.Count; i++)
                    {
                        //animate labels
                        var rarityLabel = (view.Children[i] as Grid).Children[1] as Label;

                        await rarityLabel.FadeTo(1, 500);
                    }
                });
            }
            else
            {
                var personFrame = view.Children[0] as StackLayout;

                personFrame.Opacity = 0;

                for (int i = 1; i < view.Children.Count; i++)
                {
                    var rarity = view.Children[i] as Grid;
                    var rarityGrid = rarity.Children[0] as Grid;
                    var rarityLabel = rarity.Children[1] as Label;

                    rarityGrid.Opacity = 0;
                    rarityLabel.Opacity = 0;
                    // Grids start 10 screen units lower, and the TranslateTo in the show sequence
                    // returns Y to 0.
                    rarityGrid.TranslationY = Converter.ToScreenWidth(10);
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
