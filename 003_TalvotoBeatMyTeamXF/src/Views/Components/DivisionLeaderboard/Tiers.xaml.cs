/*
 * Draws the league-tier leaderboard for the signed-in user. Once the view is built, it places an
 * arrow over the user's tier bar and highlights that bar. For middle tiers it also highlights the
 * current division icon. It then grows each bar in turn and fades the arrow in. All data comes
 * from Helpers.Settings.UserInfo, and the named XAML elements must have the child layout that the
 * indexing below expects. Any exception is passed to the telemetry service instead of reaching the
 * caller.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Plugin.InAppBilling;
using Prism;
using Prism.Ioc;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tiers : ContentView
    {
         public Tiers()
        {
            InitializeComponent();

            // Queued on the main thread so it runs after the constructor returns, when
            // InitializeComponent has built the named elements. The async lambda is not awaited by
            // anyone, so AnimateItems handles its own errors.
            Device.BeginInvokeOnMainThread(new Action(async () =>
            {
                await AnimateItems();
            }));
        }

        private async Task AnimateItems()
        {
            try
            {
                // Each case moves the arrow over its tier bar, further right and higher as the
                // tier rises. Offsets go through Converter.ToScreenWidth so they scale with screen
                // width. A level with no case leaves the arrow at its XAML position.
                switch(Helpers.Settings.UserInfo.LeagueLevel)
                {
                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Rookie:
                        arrow.TranslationX = Converter.ToScreenWidth(-2.0f);
                        arrow.TranslationY = Converter.ToScreenWidth(40.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Striker:
                        arrow.TranslationX = Converter.ToScreenWidth(11.0f);
                        arrow.TranslationY = Converter.ToScreenWidth(35.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Bronze:
                        arrow.TranslationX = Converter.ToScreenWidth(24.5f);
                        arrow.TranslationY = Converter.ToScreenWidth(30.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Silver:
                        arrow.TranslationX = Converter.ToScreenWidth(38.0f);
                        arrow.TranslationY = Converter.ToScreenWidth(25.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Gold:
                        arrow.TranslationX = Converter.ToScreenWidth(51.0f);
                        arrow.TranslationY = Converter.ToScreenWidth(20.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.Pro:
                        arrow.TranslationX = Converter.ToScreenWidth(64.5f);
                        arrow.TranslationY = Converter.ToScreenWidth(10.0f);
                        break;

                    case Talvoto.BeatMyTeam.API.DTOs.Enums.LeagueLevel.HallOfFame:
                        arrow.TranslationX = Converter.ToScreenWidth(78.0f);
                        arrow.TranslationY = Converter.ToScreenWidth(0.0f);
                        // At the top tier the arrow sits at the far right, so the youAreHere label
                        // is also nudged left by a scaled 4 units.
                        youAreHere.TranslationX = Converter.ToScreenWidth(-4.0f);
                        break;
                }

                // This assumes Rookie is 1 and that the bars in flex follow enum order. For
                // example, Bronze highlights the third bar. An out-of-range level throws here and
                // ends in the catch block.
                var frameLevel = (flex.Children[(int)Helpers.Settings.UserInfo.LeagueLevel - 1] as Grid).Children[0] as Frame;
                frameLevel.Background = new LinearGradientBrush()
                {
                    GradientStops = new GradientStopCollection()
                    {
                        new GradientStop() { Color = Color.FromHex("6DB3F2")},
                        new GradientStop() { Color = Color.Transparent}
                    }
                };

                // These three levels hide the division row. Every other level shows it and
                // highlights a division icon.
                if(Helpers.Settings.UserInfo.LeagueLevel == LeagueLevel.Rookie || Helpers.Settings.UserInfo.LeagueLevel == LeagueLevel.Pro || Helpers.Settings.UserInfo.LeagueLevel == LeagueLevel.HallOfFame)
                {
                    divisionGrid.IsVisible = false;
                }
                else
                {
                    var level = Models.UserInfoModel.Get(Helpers.Settings.UserInfo);
                    // Division icons are laid out in reverse order: division 1 is child 4 and
                    // division 5 is child 0. For example, division 2 picks child 3. A value
                    // outside 1 to 5 throws and ends in the catch block.
                    var frameLeague = (flexLeagueIcon.Children[5 - Convert.ToInt32(level.Level)] as Grid).Children[0] as Frame;
                    frameLeague.Background = new LinearGradientBrush()
                    {
                        GradientStops = new GradientStopCollection()
                        {
                            new GradientStop() { Color = Color.FromHex("6DB3F2")},
                            new GradientStop() { Color = Color.Transparent}
                        }
                    };

                    // Counts down from 5 to match the reversed layout. For Silver, the first child
                    // gets league_silver05, the next league_silver04, and so on.
                    int index = 5;
                    divisionGrid.IsVisible = true;
                    foreach(Grid grid in (flexLeagueIcon.Children))
                    {
                        ((grid.Children[1] as FFImageLoading.Forms.CachedImage).Source) = string.Format("league_{0}0{1}", Helpers.Settings.UserInfo.LeagueLevel.ToString().ToLower(), index--);
                    }
                }

                // Bar heights start at 15 and grow by 7 per bar: 15, 22, 29 and so on, all scaled.
                double height = 15;
                foreach (Grid grid in (flex.Children))
                {
                    var frame = grid.Children[0];
                    var image = grid.Children[1];

                    Animation animation = new Animation();

                    animation.Add(0, 1, new Animation(v => frame.HeightRequest= v, 0, Converter.ToScreenWidth(height)));
                    // Lifts each icon by its bar's extra height over the first bar. The first icon
                    // stays at 0, and the second moves up a scaled 7 so it stays on top of its
                    // taller bar.
                    animation.Add(0, 1, new Animation(v => image.TranslationY = v, 0, Converter.ToScreenWidth(- height + 15.0f)));

                    animation.Commit(this, "CA", 16, 350, Easing.Linear);
                    // Waits for the 350 ms animation to finish, so bars grow one after another
                    // rather than all at once.
                    await Task.Delay(350);

                    height += 7;
                }

                // The arrow appears only after every bar has finished growing.
                await arrow.FadeTo(1.0f);
            }
            catch (Exception ex)
            {
                // Logged but not rethrown, so a failure leaves the view partly animated rather
                // than crashing it.
                var telemetryService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                telemetryService.TrackException(ex);
            }
        }
    }
}
