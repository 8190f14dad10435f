/*
 * Drives mission-screen animations from bindings. MissionAnimationConverter plays a reward flight
 * on the Grid passed as the parameter, then resets the MissionsViewModel flags IsAnimate,
 * IsLoading and IsAnimatingMissionReward. The three progress bar converters share one pattern:
 * read a percentage, scale a fixed screen-width maximum by it, and animate the parameter element's
 * WidthRequest to that width over 1.5 s. Each converter returns null for a null value and 1
 * otherwise, so the binding result carries no data.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MissionAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The parameter must be a Grid whose BindingContext is a MissionsViewModel, since
            // AnimateIndex and the flags are read from and written to that context.
            var grid = parameter as Grid;
            var isAnimte = (bool)value;
            var model = grid.BindingContext as MissionsViewModel;

            Device.BeginInvokeOnMainThread(async delegate ()
            {
                if (isAnimte)
                {
                    // AnimateIndex 0, 1 or 2 sets the starting vertical offset; any other index
                    // keeps the current TranslationY.
                    switch (model.AnimateIndex)
                    {
                        case 0: grid.TranslationY = Converter.ToScreenWidth(-57); break;
                        case 1: grid.TranslationY = Converter.ToScreenWidth(-12.5); break;
                        case 2: grid.TranslationY = Converter.ToScreenWidth(32); break;
                    }
                    grid.Opacity = 1;
                    grid.IsVisible = true;
                    // Over 2500 ms, from 0 to 875 ms the grid flies to its origin and scales to 3,
                    // and from 875 to 1500 ms it spins a full turn on Y. From 1625 ms it then
                    // fades out while drifting by ToScreenHeight(-10).
                    new Animation()
                    {
                        { 0, 0.35, new Animation( v => grid.TranslationX = v, grid.TranslationX,0, Easing.CubicIn)},
                        { 0, 0.35,  new Animation(v => grid.TranslationY = v, grid.TranslationY,0, Easing.CubicOut) },
                        { 0, 0.35, new Animation(v => grid.Scale = v, grid.Scale,3) },
                        { 0.35, 0.6, new Animation(v => grid.RotationY = v, 0, -360, Easing.CubicOut)},
                        { 0.65, 1, new Animation(v => grid.Opacity = v, 1, 0) },
                        { 0.65, 1, new Animation(v => grid.TranslationY = v, 0, Converter.ToScreenHeight(-10)) },
                    }.Commit(grid, "MSC", 16, 2500, Easing.CubicIn);
                    // Waits out the full animation before resetting scale, X offset and the
                    // view-model flags, so the next run starts from the same position and size.
                    await Task.Delay(2500);
                    model.IsAnimate = false;
                    model.IsLoading = false;
                    grid.Scale = 1;
                    grid.TranslationX = Converter.ToScreenWidth(31.25);
                    model.IsAnimatingMissionReward = false;
                }
                else
                {
                    // When not animating, the grid is hidden and its opacity is put back to 1.
                    grid.IsVisible = false;
                    grid.Opacity = 1;
                }
            });

            return 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    public class DailyMissionProgressBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                // Convert.ToInt32 accepts numeric or string percentages; a value it cannot convert
                // throws, the empty catch skips the animation, and 1 is still returned. For
                // example, 40 gives w = 0.4 and a target width of 0.4 × ToScreenWidth(30).
                int val = System.Convert.ToInt32(value);
                var max = Converter.ToScreenWidth(30);
                var w = (double)val / 100;

                var progress = parameter as VisualElement;

                // The animation starts from the element's current WidthRequest, so each update
                // moves on from wherever the bar currently is.
                new Animation()
                {
                    { 0,1, new Animation(v => progress.WidthRequest = v, progress.WidthRequest, max * w) },
                }.Commit(progress, "CA", 16, 1500, Easing.CubicIn);
            }
            catch
            {
            }
            return 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    public class NFTMissionProgressBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                int val = System.Convert.ToInt32(value);
                // This bar works like the daily bar but is scaled to ToScreenWidth(50). A value of
                // 100 fills that width, and values above 100 exceed it, since nothing clamps w.
                var max = Converter.ToScreenWidth(50);
                var w = (double)val / 100;

                var progress = parameter as VisualElement;

                new Animation()
                {
                    { 0,1, new Animation(v => progress.WidthRequest = v, progress.WidthRequest, max * w) },
                }.Commit(progress, "CA", 16, 1500, Easing.CubicIn);
            }
            catch
            {
            }
            return 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    public class MissionProgressBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            try
            {
                int val = System.Convert.ToInt32(value);
                // This is the widest of the three bars, ToScreenWidth(60) at 100 percent; for
                // example, 25 animates toward 0.25 × that width.
                var max = Converter.ToScreenWidth(60);
                var w = (double)val / 100;

                var progress = parameter as VisualElement;

                new Animation()
                {
                    { 0,1, new Animation(v => progress.WidthRequest = v, progress.WidthRequest, max * w) },
                }.Commit(progress, "CA", 16, 1500, Easing.CubicIn);
            }
            catch
            {
            }
            return 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
