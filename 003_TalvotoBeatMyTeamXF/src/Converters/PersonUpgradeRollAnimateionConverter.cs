/*
 * Runs the person upgrade level-up animation when the bound flag turns true. The
 * ConverterParameter must be a Grid with the named elements label, person, levelLabel and
 * nextLevelLabel, and with an UpgradeDetailsPlayerViewModel as its binding context. The converter
 * sets the static IsRollingEnded flag, queues the animation on the main thread and returns 1 at
 * once. The queued work rolls random goal points until that flag turns false, then shows
 * NewGoalPoints. Exceptions on either thread go to the ITelemetryService resolved from the Prism
 * container.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PersonUpgradeRollAnimateionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null) return null;

            try
            {
                var grid = parameter as Grid;                
                var column = grid.FindByName<Span>("label");
                var person = grid.FindByName<Grid>("person");
                var parentGrid = grid.FindByName<Grid>("ParentGrid");
                var upgradePlayerVM = grid.BindingContext as UpgradeDetailsPlayerViewModel;

                // False leaves the screen untouched and returns null, but the element lookups
                // above have already run.
                if (!(bool)value)                
                    return null;

                var levelLabel = grid.FindByName<Label>("levelLabel");
                var nextLevelLabel = grid.FindByName<Label>("nextLevelLabel");

                // The flag is set before the animation is queued, so the roll loop below starts
                // out running and keeps going until the flag becomes false.
                UpgradeDetailsPlayerBindingModel.IsRollingEnded = true;

                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var rnd = new System.Random();

                        // Slides the current level label up and the next one into place together,
                        // then enlarges and lifts the person; each step takes 250 ms.
                        await Task.WhenAll(
                            levelLabel.TranslateTo(0, Converter.ToScreenWidth(-5), 250),
                            nextLevelLabel.TranslateTo(0, 0, 250)
                            );

                        await Task.WhenAll(
                            person.ScaleTo(1.15, 250),
                            person.TranslateTo(0, Converter.ToScreenWidth(-10), 250)
                            );
                        // Swaps the texts and resets the offsets, so both labels are back in their
                        // starting layout for the next upgrade.
                        levelLabel.Text = nextLevelLabel.Text;
                        levelLabel.TranslationY = 0;
                        nextLevelLabel.TranslationY = Converter.ToScreenWidth(5);

                        var ctx = upgradePlayerVM.Model.InventoryPersonBindingModel;
                        do
                        {
                            // The upper bound of Random.Next is exclusive, hence the +1: with min
                            // 10 and max 20, any value from 10 to 20 can appear, a new one every
                            // 50 ms.
                            column.Text = rnd.Next(ctx.UpgradeMinGoalPoints.Value, ctx.UpgradeMaxGoalPoints.Value + 1).ToString();
                            await Task.Delay(50);
                        }
                        while (UpgradeDetailsPlayerBindingModel.IsRollingEnded);

                        column.Text = UpgradeDetailsPlayerBindingModel.NewGoalPoints.ToString();

                        person?.ScaleTo(1, 250);
                        person?.TranslateTo(0, 0, 250);
                    }
                    catch (Exception ex)
                    {
                        (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex, null);
                    }
                });
            }
            catch (Exception ex)
            {
                (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex, null);
            }

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
