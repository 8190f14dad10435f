/*
 * Builds the contest header for the join screen as a vertical stack of one image and labels. Each
 * element takes its value by string binding paths, resolved against the binding context the
 * returned view inherits from its parent, so nothing is set here directly. The close image
 * forwards taps to a bound command.
 */
using AiForms.Layouts;

using FFImageLoading.Forms;

using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContest : Grid
    {
        /// <summary>
        /// Each call creates new controls, so calling it twice yields two independent headers bound
        /// to the same context.
        /// </summary>
        private View CreateContestHeader()
        {
            var contestImage = new CachedImage();
            // Binding paths are plain strings checked only at runtime; a misspelled path leaves
            // the control empty instead of failing.
            contestImage.SetBinding(CachedImage.SourceProperty, "Model.ContestBindingModel.Image");

            var competition = new Label();
            competition.SetBinding(Label.TextProperty, "Model.ContestBindingModel.Competition");

            var competitionArea = new Label();
            competitionArea.SetBinding(Label.TextProperty, "Model.ContestBindingModel.CompetitionArea");

            var contestType = new Label();
            contestType.SetBinding(Label.TextProperty, "Model.ContestBindingModel.SimpleContestTypeText");
            // Text and color bind separately to two model properties, so the label's color follows
            // the contest type without code here.
            contestType.SetBinding(Label.TextColorProperty, "Model.ContestBindingModel.SimpleContestTypeTextColor");

            var startsIn = new Label();
            startsIn.SetBinding(Label.TextProperty, "Model.StartsIn");

            var startsInDetail = new Label();
            startsInDetail.SetBinding(Label.TextProperty, "Model.StartsIn");

            var closeTap = new TapGestureRecognizer();
            // Unlike the other paths, this one has no "Model." prefix, so the binding context
            // itself, not its Model, must expose CloseTappedCommand.
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseTappedCommand");
            var closeButton = new CachedImage();
            closeButton.GestureRecognizers.Add(closeTap);

            var combinationStatus = new Label();
            combinationStatus.SetBinding(Label.TextProperty, "Model.ContestBindingModel.CombinationStatus");

            var dateStart = new Label();
            dateStart.SetBinding(Label.TextProperty, "Model.ContestBindingModel.DateStart");

            var startTime = new Label();
            startTime.SetBinding(Label.TextProperty, "Model.ContestBindingModel.StartTime");

            var openStatus = new Label();
            openStatus.SetBinding(Label.TextProperty, "Model.ContestBindingModel.CombinationStatus");

            var closedStatus = new Label();
            closedStatus.SetBinding(Label.TextProperty, "Model.ContestBindingModel.CombinationStatus");

            var goal = new Label();
            goal.SetBinding(Label.TextProperty, "Model.Goal");

            var goalPoint = new Label();
            goalPoint.SetBinding(Label.TextProperty, "Model.GoalPoint");

            var position = new Label();
            position.SetBinding(Label.TextProperty, "Model.Position");

            // StackLayout draws its children top to bottom in this order, so reordering this list
            // changes the header's visual layout.
            return new StackLayout
            {
                Children =
                {
                    contestImage,
                    competition,
                    competitionArea,
                    contestType,
                    startsIn,
                    startsInDetail,
                    closeButton,
                    combinationStatus,
                    dateStart,
                    startTime,
                    openStatus,
                    closedStatus,
                    goal,
                    goalPoint,
                    position
                }
            };
        }
    }
}
