/*
 * Drives a looping Lottie flag on the AnimationView passed as ConverterParameter. When the bound
 * bool is true, the view fades in and plays at 0.75 speed. A main-thread loop then repeatedly
 * grows it, fades it out, shrinks it to a small size and fades it back in, for as long as
 * ContestBindingModel.IsAnimation stays true. false hides the view at once, and the bool is
 * returned unchanged.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using static Talvoto.BeatMyTeam.XF.Models.ContestModel;
using Lottie.Forms;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class FlagAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as AnimationView;

            if ((bool)value)
            {
                view.FadeTo(1, 250);
                view.IsVisible = true;
                view.IsPlaying = true;
                view.Speed = 0.75f;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // IsAnimation is checked only once per pass, so clearing it ends the loop only
                    // after the current pass of roughly 4 s (2750 + 500 + 250 + 500 ms) finishes.
                    while (ContestBindingModel.IsAnimation)
                    {
                        // Width and height grow from their current values to 150 and 100 over 3250
                        // ms, both scaled with Converter.ToScreenWidth, and each starts at 5% of
                        // the duration.
                        new Animation()
                        {
                            { 0.05, 1.0, new Animation(v => view.WidthRequest = v, view.WidthRequest, Converter.ToScreenWidth(150), Easing.CubicIn) },
                            { 0.05, 1.0, new Animation(v => view.HeightRequest = v, view.HeightRequest, Converter.ToScreenWidth(100), Easing.CubicInOut) }
                        }.Commit(view, "FA", 16, 3250, Easing.CubicIn);

                        // The fade-out starts at 2750 ms and lasts 500 ms, so it ends just as the
                        // 3250 ms growth does.
                        await Task.Delay(2750);

                        await view.FadeTo(0, 500);

                        // A 1 ms animation snaps both sizes down to 6 while the view is
                        // transparent, so the next pass grows from that small size.
                        new Animation()
                        {
                            { 0.05, 1.0, new Animation(v => view.WidthRequest = v, view.WidthRequest, Converter.ToScreenWidth(6), Easing.CubicIn) },
                            { 0.05, 1.0, new Animation(v => view.HeightRequest = v, view.HeightRequest, Converter.ToScreenWidth(6), Easing.CubicInOut) }
                        }.Commit(view, "FA", 16, 1, Easing.CubicIn);

                        await view.FadeTo(1, 250);

                        view.IsPlaying = false;
                        view.IsPlaying = true;

                        await Task.Delay(500);
                    }
                });
            }
            else
            {
                view.Opacity = 0;
                view.IsVisible = false;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
