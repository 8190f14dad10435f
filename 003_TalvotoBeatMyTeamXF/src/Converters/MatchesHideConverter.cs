/*
 * Hides or restores a match's details Grid as a side effect of a bool binding, taking the row Grid
 * from the converter parameter. Hiding stores the current height on the MatchBindingModel so that
 * showing can animate back to it. Both branches run on the main thread and clear
 * Settings.IsMatchesExpanding at the end. The bound result is always 1.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MatchesHideConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null) { return 1; }
            if (value == null) { return 1; }
            var grid = parameter as Grid;
            var model = grid.BindingContext as MatchBindingModel;
            var matchesGrid = grid.FindByName<Grid>("matchesGrid");
            Device.BeginInvokeOnMainThread(async delegate ()
            {
                if ((bool)value)
                {
                    // The height is saved before collapsing because the restore branch reads
                    // model.HeightRequest as its target, so a hide must come first for a show to
                    // have a height to return to.
                    model.HeightRequest = matchesGrid.Height;
                    new Animation() {
                { 0, 0.25, new Animation(v => matchesGrid.Opacity = v, 1, 0)},
                { 0.25, 1, new Animation(v => matchesGrid.HeightRequest = v, matchesGrid.HeightRequest, 0)},
            }.Commit(grid, "M1", 16, 500, Easing.CubicIn);
                    await Task.Delay(500);
                    grid.Margin = Converter.Thickness(0, 0, 0, 0);
                }
                else
                {
                    // The grid is restored only when it is fully hidden, so a show on an already
                    // visible grid does nothing except clear the flag.
                    if (matchesGrid.Opacity == 0)
                    {
                        new Animation() {
                    { 0.75, 1, new Animation(v => matchesGrid.Opacity = v, 0, 1)},
                    { 0, 0.75, new Animation(v => matchesGrid.HeightRequest = v, matchesGrid.HeightRequest, model.HeightRequest)},
                    { 0, 0.75, new Animation(v => matchesGrid.TranslationY = v, matchesGrid.TranslationY, 0)},
                }.Commit(grid, "M1", 16, 500, Easing.CubicIn);
                        await Task.Delay(500);
                    }
                }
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
