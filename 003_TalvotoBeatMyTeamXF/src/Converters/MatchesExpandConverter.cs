/*
 * Animates one match row's details open or closed as a side effect of a bool binding, using the
 * Grid passed as the converter parameter and its MatchBindingModel context. The target height
 * comes from the number of MatchesDetails entries. The animation runs on the main thread for 500
 * ms, and Settings.IsMatchesExpanding is cleared once that time has passed. The bound result is
 * always 1.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MatchesExpandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null) { return 1; }
            if (value == null) { return 1; }
            var parent = parameter as Grid;
            var model = parent.BindingContext as MatchBindingModel;
            // The height grows linearly with the detail count: with 3 entries it is 3 ×
            // ToScreenWidth(10.593674), plus the same ToScreenWidth(11) that serves as the
            // collapsed height.
            var actualHeight = model.MatchesDetails.Count * Converter.ToScreenWidth(10.593674);
            var totalHeight = actualHeight + Converter.ToScreenWidth(11);
            var collapse = Converter.ToScreenWidth(11);
            var matchesList = parent.FindByName<Grid>("matchesList");
            var matchesGrid = parent.FindByName<Grid>("matchesGrid");
            Device.BeginInvokeOnMainThread(async delegate ()
            {
                if ((bool)value)
                {
                    // When expanding, the height grows during the first 375 ms and the list then
                    // fades in over the last 125 ms. The handle name includes model.Id, so each
                    // match gets its own animation name.
                    new Animation() {
                { 0.75, 1, new Animation(v => matchesList.Opacity = v, 0, 1)},
                { 0, 0.75, new Animation(v => matchesGrid.HeightRequest = v, matchesGrid.HeightRequest, totalHeight)},
            }.Commit(parent, string.Format("M1{0}", model.Id), 16, 500, Easing.CubicIn);
                }
                else
                {
                    // When collapsing, the steps run in reverse order: the list fades out in the
                    // first 125 ms, then the height shrinks to the collapsed value over the
                    // remaining 375 ms.
                    new Animation() {
                { 0, 0.25, new Animation(v => matchesList.Opacity = v, 1, 0)},
                { 0.25, 1, new Animation(v => matchesGrid.HeightRequest = v, matchesGrid.HeightRequest, collapse)},
            }.Commit(parent, string.Format("M1{0}", model.Id), 16, 500, Easing.CubicIn);
                }
                await Task.Delay(500);
                Settings.IsMatchesExpanding = false;
            });
            return 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
