/*
 * Builds the item template for contest cards, creating a fresh set of views each time an item is
 * shown. Every binding is a bare property path with no Source, so it resolves against that item's
 * ContestBindingModel, which the views inherit as their BindingContext. Taps on the match count
 * and the dynamic button run commands that the model provides.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contests : Grid
    {
        /// <summary>
        /// The lambda passed to DataTemplate runs once per displayed item, so no view instance is
        /// shared between cards.
        /// </summary>
        private DataTemplate CreateContestTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image { Aspect = Aspect.AspectFill };
                // AspectFill scales the image to cover its whole area and crops any overflow
                // instead of leaving bars.
                image.SetBinding(Image.SourceProperty, nameof(ContestBindingModel.Image));

                var competition = new Label { FontAttributes = FontAttributes.Bold };
                competition.SetBinding(Label.TextProperty, nameof(ContestBindingModel.Competition));

                var competitionArea = new Label();
                competitionArea.SetBinding(Label.TextProperty, nameof(ContestBindingModel.CompetitionArea));

                var startDate = new Label();
                // Both labels bind the same DateStart value: "{0:d}" gives the current culture's
                // short date and "{0:t}" its short time, shown side by side.
                startDate.SetBinding(Label.TextProperty, nameof(ContestBindingModel.DateStart), stringFormat: "{0:d}");

                var startTime = new Label();
                startTime.SetBinding(Label.TextProperty, nameof(ContestBindingModel.DateStart), stringFormat: "{0:t}");

                var duration = new Label();
                duration.SetBinding(Label.TextProperty, nameof(ContestBindingModel.ContestTypeDurationText));

                var progress = new ProgressBar();
                // ProgressBar reads Progress on a 0 to 1 scale, and a separate flag controls
                // whether the bar is shown.
                progress.SetBinding(ProgressBar.ProgressProperty, nameof(ContestBindingModel.Progress));
                progress.SetBinding(VisualElement.IsVisibleProperty, nameof(ContestBindingModel.IsProgress));

                var position = new Label();
                position.SetBinding(Label.TextProperty, nameof(ContestBindingModel.LeaderboardPositionText));
                // The trigger watches the raw LeaderboardPosition rather than its text, so the
                // label is hidden whenever the position is null, whatever the text holds. When the
                // position becomes non-null again, the trigger's setter is undone and the label
                // reappears.
                var noPosition = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding(nameof(ContestBindingModel.LeaderboardPosition)),
                    Value = null
                };
                noPosition.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                position.Triggers.Add(noPosition);

                var medal = new Image();
                medal.SetBinding(Image.SourceProperty, nameof(ContestBindingModel.MedalTypeImage));

                var matchCount = new Label();
                matchCount.SetBinding(Label.TextProperty, nameof(ContestBindingModel.MatchCountText));
                var matchesTap = new TapGestureRecognizer();
                // The recognizer inherits the label's binding context, so the tap runs that item's
                // own MatchesTappedCommand.
                matchesTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ContestBindingModel.MatchesTappedCommand));
                matchCount.GestureRecognizers.Add(matchesTap);

                var buttonImage = new Image();
                buttonImage.SetBinding(Image.SourceProperty, nameof(ContestBindingModel.ButtonDynamicImage));

                var buttonText = new Label { VerticalTextAlignment = TextAlignment.Center };
                buttonText.SetBinding(Label.TextProperty, nameof(ContestBindingModel.ButtonDynamicText));
                // Font size is bound alongside the text, so the model can change both together as
                // the button's state changes.
                buttonText.SetBinding(Label.FontSizeProperty, nameof(ContestBindingModel.ButtonDynamicTextFontSize));

                var dynamicButton = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { buttonImage, buttonText }
                };
                var dynamicTap = new TapGestureRecognizer();
                dynamicTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ContestBindingModel.DynamicTappedCommand));
                // The recognizer sits on the whole horizontal stack, so a tap on either the icon
                // or the text runs DynamicTappedCommand.
                dynamicButton.GestureRecognizers.Add(dynamicTap);
                // IsClaimed is true while the prizes are still to claim (the menu count and the
                // join card's pulse read it so): the trigger is not added, since it disabled the
                // CLAIM WINNINGS button of each contest that has prizes to claim.
                var claimed = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding(nameof(ContestBindingModel.IsClaimed)),
                    Value = true
                };
                claimed.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
                // dynamicButton.Triggers.Add(claimed);

                return new StackLayout
                {
                    Children =
                    {
                        image,
                        competition,
                        competitionArea,
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { startDate, startTime } },
                        duration,
                        progress,
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { position, medal } },
                        matchCount,
                        dynamicButton
                    }
                };
            });
        }
    }
}
