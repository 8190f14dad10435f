/*
 * Switches between this week's and next week's content inside the Grid passed as
 * ConverterParameter. It finds two CollectionViews and two CarouselViews by name. On the main
 * thread it slides one pair to x = 0 and the other 120 screen units aside, over 250 ms. Convert
 * returns 1, or 0 when the parameter is missing.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class WeekAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter == null)
            {
                return 0;
            }

            var grid = parameter as Grid;

            var nextWeekCollection = grid.FindByName<CollectionView>("nextWeek");
            var thisWeekCollection = grid.FindByName<CollectionView>("thisWeek");

            var thisContest = grid.FindByName<CarouselView>("carousel");
            var nextContest = grid.FindByName<CarouselView>("carouselNextWeek");

            Device.BeginInvokeOnMainThread(() =>
            {
                // true shows next week: its views return to 0 and this week's move 120 units left.
                // false brings this week back and moves next week's views 120 units to the right.
                if ((bool)value)
                {
                    nextWeekCollection.TranslateTo(0, 0, 250);
                    thisWeekCollection.TranslateTo(-Converter.ToScreenWidth(120), 0, 250);

                    nextContest.TranslateTo(0, 0, 250);
                    thisContest.TranslateTo(-Converter.ToScreenWidth(120), 0, 250);
                }
                else
                {
                    thisWeekCollection.TranslateTo(0, 0, 250);
                    nextWeekCollection.TranslateTo(Converter.ToScreenWidth(120), 0, 250);

                    thisContest.TranslateTo(0, 0, 250);
                    nextContest.TranslateTo(Converter.ToScreenWidth(120), 0, 250);
                }
            });

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
