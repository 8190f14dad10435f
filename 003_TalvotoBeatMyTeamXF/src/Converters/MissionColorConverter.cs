/*
 * Colors and staggers the mission cards inside the RepeatableStack passed as the converter
 * parameter whenever the bound value is non-null. Each child is unwrapped through two ContentView
 * layers to its Grid, hidden, tinted by its position, then faded in after a delay that depends on
 * that position. The bound value itself is returned unchanged.
 */
using AiForms.Layouts;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MissionColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var stack = parameter as RepeatableStack;
            foreach (var item in stack.Children)
            {
                var i = stack.Children.IndexOf(item);
                // Each child must be a ContentView whose Content is a ContentView holding a Grid
                // that contains the named leftCorner, title and rightCorner elements.
                var content = ((item as ContentView).Content as ContentView).Content as Grid;
                content.Opacity = 0;
                var leftCorner = content.FindByName<Grid>("leftCorner");
                var title = content.FindByName<Span>("title");
                var rightCorner = content.FindByName<Grid>("rightCorner");
                // Only positions 0, 1 and 2 get a color, applied to the title span and both
                // corners; later cards keep their existing colors but still fade in.
                switch (i)
                {
                    case 0:
                        title.TextColor = Color.FromHex("EFC121");
                        leftCorner.BackgroundColor = Color.FromHex("EFC121");
                        rightCorner.BackgroundColor = Color.FromHex("EFC121");
                        break;
                    case 1:
                        title.TextColor = Color.FromHex("7921B0");
                        leftCorner.BackgroundColor = Color.FromHex("7921B0");
                        rightCorner.BackgroundColor = Color.FromHex("7921B0");
                        break;
                    case 2:
                        title.TextColor = Color.FromHex("3EDDE3");
                        leftCorner.BackgroundColor = Color.FromHex("3EDDE3");
                        rightCorner.BackgroundColor = Color.FromHex("3EDDE3");
                        break;
                }
                Task.Run(async () => {
                    // Card i waits 75 × i ms before fading in, so the third card (i = 2) starts at
                    // 150 ms.
                    await Task.Delay(75 * i);
                    content?.FadeTo(1);
                });
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
