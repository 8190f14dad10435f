/*
 * Builds a contest-joining screen as a Grid with three collapsible sections (matches, persons,
 * boosters) and a leaderboard, and overlays one-off info modals when told to by MessagingCenter.
 * The constructor lays out the rows, binds each list to a path under Model on the inherited
 * BindingContext, and subscribes to two messages. Each tap handler toggles one section with a 500
 * ms animation. It blocks re-entry through a flag in Helpers.Settings, which it sets at the start
 * and clears at the end. Exceptions inside a toggle are reported to the telemetry service resolved
 * from the Prism container.
 */
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views.Components.JoinContest;
using Prism;
using Prism.Ioc;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinContest : Grid
    {
        public JoinContest()
        {
            InitializeComponent();

            // The tap handlers return at once while their collapsing flag is true, so clearing the
            // flags here makes sure every new view starts with its sections tappable.
            Helpers.Settings.IsMatchesCollapsed = false;
            Helpers.Settings.IsMatchesCollapsing = false;
            Helpers.Settings.IsBoosterCollapsing = false;
            Helpers.Settings.IsPersonCollapsing = false;

            // Twelve rows are defined. The modals added later span 12 rows, so that count must
            // stay in step with this list. Row 5 takes all remaining height and row 6 sizes to its
            // content; the other heights scale with Converter.ToScreenWidth.
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5.5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5.5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(7) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(4) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(.5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2.5) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(1) });

            // A fresh Match component is created for each item in Model.MatchesList.
            matchesList.ItemTemplate = new DataTemplate(() =>
            {
                return new Match();
            });
            // TapGestureRecognizer_Tapped_3 casts this source to
            // ObservableCollection<MatchBindingModel>. With any other collection type, data is
            // null and data.Count throws; that exception is caught and reported to telemetry.
            matchesList.SetBinding(RepeatableStack.ItemsSourceProperty, "Model.MatchesList");

            // Three rows: a fixed 9-unit row, a content-sized row and a fixed 2-unit row.
            matchesGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            matchesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            matchesGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });

            // The person and booster lists choose item templates per item through selectors. Both
            // start expanded at a fixed height, with 3 units of top and bottom margin.
            personList.ItemTemplate = new JoinPersonDataSelector();
            personList.Margin = Converter.Thickness(0, 3, 0, 3);
            personList.HeightRequest = Converter.ToScreenWidth(52);
            personList.SetBinding(ItemsView.ItemsSourceProperty, "Model.PersonList");

            personGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            personGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            personGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            personGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            personGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(3) });

            boosterList.ItemTemplate = new JoinBoosterDataSelector();
            boosterList.Margin = Converter.Thickness(0, 3, 0, 3);
            boosterList.HeightRequest = Converter.ToScreenWidth(52);
            // The whole booster section, not just its list, is shown or hidden by
            // Model.BoostersVisible.
            boosterGrid.SetBinding(IsVisibleProperty, "Model.BoostersVisible");
            boosterList.SetBinding(ItemsView.ItemsSourceProperty, "Model.BoosterList");

            boosterGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(9) });
            boosterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            boosterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            boosterGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            boosterGrid.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(3) });


            // Index 1 places the leaderboard right after the first child of scrollStack. Insert
            // throws if scrollStack has no children yet.
            scrollStack.Children.Insert(1, new JoinContestLeaderboard());

            // Инициализация модального окна
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetTrainingInfoModal, (s) =>
            {
                // SetFirstTrainingInfoModal unsubscribes this handler, so the training modal is
                // added at most once per view.
                SetFirstTrainingInfoModal();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetContestInfoModal, (s) =>
            {
                // SetContestInfoModal unsubscribes first, so the contest modal is also added at
                // most once.
                SetContestInfoModal();
            });
        }

        /// <summary>
        /// All three flags start false, so every section starts expanded. Each flag changes only
        /// after its 500 ms wait ends.
        /// </summary>
        public bool IsPersonCollapsed { get; private set; }
        public bool IsBoosterCollapsed { get; private set; }
        public bool IsMatchesCollapsed { get; private set; }

        /// <summary>
        /// These remember whether a section's button was visible before collapsing. The button is
        /// hidden while collapsed and shown again on expand only if it was visible before.
        /// </summary>
        public bool IsPersonButtonVisible { get; private set; }
        public bool IsBoosterButtonVisible { get; private set; }

        /// <summary>
        /// Toggles the person section.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Returning inside the try skips the reset at the end of the method. The call that
                // is still running keeps ownership of the flag and clears it itself.
                if (Helpers.Settings.IsPersonCollapsing)
                {
                    return;
                }
                Helpers.Settings.IsPersonCollapsing = true;

                if (IsPersonCollapsed)
                {
                    if (IsPersonButtonVisible)
                    {
                        personButton.IsVisible = true;
                    }

                    // Expanding over 500 ms: height grows from 0 to ToScreenWidth(51) during the
                    // first 375 ms, the list and button fade in during the last 125 ms, and the
                    // arrow turns from 180 back to 0 the whole time.
                    Animation anim = new Animation();
                    anim.Add(0.75, 1, new Animation((v) => personList.Opacity = v, 0, 1, null, null));
                    anim.Add(0.75, 1, new Animation((v) => personButton.Opacity = v, 0, 1, null, null));
                    anim.Add(0, 1, new Animation((v) => personArrow.Rotation = v, 180, 0, null, null));
                    anim.Add(0, 0.75, new Animation((v) => personList.HeightRequest = v, 0, Converter.ToScreenWidth(51), null, null));
                    anim.Commit(this, "CP", rate: 16, length: 500, easing: Easing.CubicIn);

                    // Waits the same 500 ms as the animation length, so the state and margin
                    // change once the motion is done.
                    await Task.Delay(500); // 0.5 secs

                    personList.Margin = Converter.Thickness(0, 3, 0, 3);
                    IsPersonCollapsed = false;
                }
                else
                {
                    Animation anim = new Animation();
                    anim.Add(0, 0.25, new Animation((v) => personList.Opacity = v, 1, 0, null, null));
                    anim.Add(0, 0.25, new Animation((v) => personButton.Opacity = v, 1, 0, null, null));
                    anim.Add(0, 1, new Animation((v) => personArrow.Rotation = v, 0, 180, null, null));
                    // Collapsing reverses the order. The fade-out takes the first 125 ms, then the
                    // height shrinks from the list's current rendered Height to 0.
                    anim.Add(0.25, 1, new Animation((v) => personList.HeightRequest = v, personList.Height, 0, null, null));
                    anim.Commit(this, "CP", rate: 16, length: 500, easing: Easing.CubicIn);


                    await Task.Delay(500); // 0.5 secs
                    // Captures the button's visibility before hiding it, so the next expand can
                    // restore it.
                    IsPersonButtonVisible = personButton.IsVisible;
                    if (personButton.IsVisible)
                    {
                        personButton.IsVisible = false;
                    }

                    // Dropping the margin makes the collapsed list take no vertical space.
                    // Expanding restores 3 units top and bottom.
                    personList.Margin = Converter.Thickness(0, 0, 0, 0);
                    IsPersonCollapsed = true;
                }
            }
            catch (Exception ex)
            {
                PrismApplicationBase.Current.Container.Resolve<Services.ITelemetryService>().TrackException(ex);
            }
            // Runs after success or after a caught exception, so a failed toggle does not leave
            // the section locked.
            Helpers.Settings.IsPersonCollapsing = false;
        }

        /// <summary>
        /// Toggles the booster section with the same timeline as the person section, under the
        /// animation name "CB".
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {

                if (Helpers.Settings.IsBoosterCollapsing)
                {
                    return;
                }
                Helpers.Settings.IsBoosterCollapsing = true;

                if (IsBoosterCollapsed)
                {
                    if (IsBoosterButtonVisible)
                    {
                        boosterButton.IsVisible = true;
                    }

                    Animation anim = new Animation();
                    anim.Add(0.75, 1, new Animation((v) => boosterList.Opacity = v, 0, 1, null, null));
                    anim.Add(0.75, 1, new Animation((v) => boosterButton.Opacity = v, 0, 1, null, null));
                    anim.Add(0, 1, new Animation((v) => boosterArrow.Rotation = v, 180, 0, null, null));
                    anim.Add(0, 0.75, new Animation((v) => boosterList.HeightRequest = v, 0, Converter.ToScreenWidth(51), null, null));
                    anim.Commit(this, "CB", rate: 16, length: 500, easing: Easing.CubicIn);

                    await Task.Delay(500); // 0.5 secs

                    IsBoosterCollapsed = false;
                    boosterList.Margin = Converter.Thickness(0, 3, 0, 3);
                }
                else
                {
                    Animation anim = new Animation();
                    anim.Add(0, 0.25, new Animation((v) => boosterList.Opacity = v, 1, 0, null, null));
                    anim.Add(0, 0.25, new Animation((v) => boosterButton.Opacity = v, 1, 0, null, null));
                    anim.Add(0, 1, new Animation((v) => boosterArrow.Rotation = v, 0, 180, null, null));
                    anim.Add(0.25, 1, new Animation((v) => boosterList.HeightRequest = v, boosterList.Height, 0, null, null));
                    anim.Commit(this, "CB", rate: 16, length: 500, easing: Easing.CubicIn);

                    await Task.Delay(500); // 0.5 secs

                    // The stored value is read back right away to decide whether to hide the
                    // button.
                    IsBoosterButtonVisible = boosterButton.IsVisible;

                    if (IsBoosterButtonVisible)
                    {
                        boosterButton.IsVisible = false;
                    }

                    boosterList.Margin = Converter.Thickness(0, 0, 0, 0);
                    IsBoosterCollapsed = true;
                }
            }
            catch (Exception ex)
            {
                PrismApplicationBase.Current.Container.Resolve<Services.ITelemetryService>().TrackException(ex);
            }
            Helpers.Settings.IsBoosterCollapsing = false;
        }

        /// <summary>
        /// Toggles the matches section differently. Only the arrow is animated. Items are hidden or
        /// shown by setting IsHide on each bound model, and the list's own visibility is switched.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            try
            {
                if (Helpers.Settings.IsMatchesCollapsing)
                {
                    return;
                }
                Helpers.Settings.IsMatchesCollapsing = true;

                var h = Converter.ToScreenWidth(9);
                var data = matchesList.ItemsSource as ObservableCollection<BindingModels.MatchBindingModel>;
                var c = data.Count;
                var itemHeightMatches = Converter.ToScreenWidth(16.5);

                if (IsMatchesCollapsed)
                {
                    // On expand, the list becomes visible before its items are unhidden.
                    matchesList.IsVisible = true;

                    Animation anim = new Animation();
                    anim.Add(0, 1, new Animation((v) => matchesArrow.Rotation = v, 180, 0, null, null));
                    anim.Commit(this, "CM", rate: 16, length: 500, easing: Easing.CubicIn);

                    // Every item is updated at the start of the 500 ms wait, not after it.
                    data.ForEach(m => m.IsHide = false);
                    await Task.Delay(500); // 0.5 secs

                    // The collapsed state is mirrored into Settings. The constructor resets it to
                    // false, in line with IsMatchesCollapsed starting false.
                    Helpers.Settings.IsMatchesCollapsed = false;
                    matchesList.Margin = Converter.Thickness(0, 0, 0, 3);
                    IsMatchesCollapsed = false;
                }
                else
                {
                    Animation anim = new Animation();
                    anim.Add(0, 1, new Animation((v) => matchesArrow.Rotation = v, 0, 180, null, null));
                    anim.Commit(this, "CM", rate: 16, length: 500, easing: Easing.CubicIn);
                    // On collapse, items are flagged hidden first. The list itself is hidden only
                    // after the wait.
                    data.ForEach(m => m.IsHide = true);

                    await Task.Delay(500); // 0.5 secs

                    Helpers.Settings.IsMatchesCollapsed = true;
                    matchesList.Margin = Converter.Thickness(0, 0, 0, 0);
                    matchesList.IsVisible = false;
                    IsMatchesCollapsed = true;
                }
            }
            catch (Exception ex)
            {
                PrismApplicationBase.Current.Container.Resolve<Services.ITelemetryService>().TrackException(ex);
            }
            Helpers.Settings.IsMatchesCollapsing = false;
        }

        /// <summary>
        /// Adds the training modal as the last child, so it spans all 12 rows and 6 columns above
        /// the content. It also gives scrollStack a 20-unit bottom padding.
        /// </summary>
        private void SetFirstTrainingInfoModal()
        {
            var firstTrainingInfo = new FirstTrainingInfoModal();
            SetRowSpan(firstTrainingInfo, 12);
            SetColumnSpan(firstTrainingInfo, 6);
            Children.Add(firstTrainingInfo);
            scrollStack.Padding = Converter.Thickness(2, 1, 2, 20);

            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetTrainingInfoModal);
        }

        private void SetContestInfoModal()
        {
            // Unsubscribing before building the modal means a later message cannot add a second
            // one.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetContestInfoModal);
            var firstTrainingInfo = new ContestInfoModal();
            SetRowSpan(firstTrainingInfo, 12);
            SetColumnSpan(firstTrainingInfo, 6);
            Children.Add(firstTrainingInfo);
            scrollStack.Padding = Converter.Thickness(2, 1, 2, 20);
        }
    }
}
