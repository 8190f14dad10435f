/*
 * Displays one match as a Grid whose six string bindable properties copy their values into named
 * labels; date and score changes also fade the whole control in from transparent. When the binding
 * context is a MatchBindingModel with MatchesDetails, changes to that collection either animate
 * matchesGrid taller or run the model's ExpandCommand. Helpers.Settings.IsMatchesCollapsing keeps
 * the collection handler from running again while it is busy: the constructor clears it, the
 * handler sets it, and it is cleared again 500 ms later. While IsMatchesCollapsed is set, the
 * handler does nothing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Match : Grid
    {
        MatchBindingModel _bindingModel;

        /// <summary>
        /// Caches the first non-null MatchBindingModel found in BindingContext. Once cached, later
        /// BindingContext changes do not replace it, and a context of another type yields null
        /// until a model is cached.
        /// </summary>
        MatchBindingModel BindingModel
        {
            get { return _bindingModel ??= (BindingContext as MatchBindingModel); }
        }

        public Match()
        {
            InitializeComponent();
            // The flag lives in shared settings, not on this instance, so a new control clears any
            // busy state left from before. Otherwise collection changes would be ignored until
            // something reset it.
            Helpers.Settings.IsMatchesCollapsing = false;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Subscribes only when both the model and its MatchesDetails exist. This runs on every
            // BindingContext change and uses the cached model.
            if (BindingModel?.MatchesDetails != null)
            {
                BindingModel.MatchesDetails.CollectionChanged += HomeListModel_CollectionChanged;
            }
        }

        #region Bindable properties

        /// <summary>
        /// All six properties are strings with no default value, so they start as null. Each
        /// handler returns early on null, so a label keeps its previous text instead of being
        /// cleared.
        /// </summary>
        public static readonly BindableProperty MinuteProperty =
            BindableProperty.Create(
                propertyName: nameof(Minute),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: MinutePropertyChanged);

        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(
                propertyName: nameof(Date),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: DatePropertyChanged);

        public static readonly BindableProperty HomeTeamProperty =
            BindableProperty.Create(
                propertyName: nameof(HomeTeam),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: HomeTeamPropertyChanged);

        public static readonly BindableProperty AwayTeamProperty =
            BindableProperty.Create(
                propertyName: nameof(AwayTeam),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: AwayTeamPropertyChanged);

        public static readonly BindableProperty HomeTeamScoreProperty =
            BindableProperty.Create(
                propertyName: nameof(HomeTeamScore),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: HomeTeamScorePropertyChanged);

        public static readonly BindableProperty AwayTeamScoreProperty =
            BindableProperty.Create(
                propertyName: nameof(AwayTeamScore),
                returnType: typeof(string),
                declaringType: typeof(Match),
                propertyChanged: AwayTeamScorePropertyChanged);

        /// <summary> Gets and sets the minute. </summary>
        public string Minute
        {
            get => (string)GetValue(MinuteProperty);
            set => SetValue(MinuteProperty, value);
        }

        /// <summary> Gets and sets the Date. </summary>
        public string Date
        {
            get => (string)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        /// <summary> Gets and sets the home team. </summary>
        public string HomeTeam
        {
            get => (string)GetValue(HomeTeamProperty);
            set => SetValue(HomeTeamProperty, value);
        }

        /// <summary> Gets and sets the away team. </summary>
        public string AwayTeam
        {
            get => (string)GetValue(AwayTeamProperty);
            set => SetValue(AwayTeamProperty, value);
        }

        /// <summary> Gets and sets the home team score. </summary>
        public string HomeTeamScore
        {
            get => (string)GetValue(HomeTeamScoreProperty);
            set => SetValue(HomeTeamScoreProperty, value);
        }

        /// <summary> Gets and sets the away team score. </summary>
        public string AwayTeamScore
        {
            get => (string)GetValue(AwayTeamScoreProperty);
            set => SetValue(AwayTeamScoreProperty, value);
        }

        #endregion

        #region BindableProperty PropertyChanged handlers

        /// <summary>
        /// Minute bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void MinutePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
        }

        /// <summary>
        /// Date bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void DatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null date leaves the current label text and opacity unchanged.
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
            // Opacity is zeroed before the text is set, so the new date never shows at full
            // opacity before the fade. FadeTo is not awaited, so the handler returns while the
            // control fades back to 1 over 500 ms.
            control.Opacity = 0;
            control.labelDate.Text = newValue.ToString();
            control.FadeTo(1, 500);
        }

        /// <summary>
        /// HomeTeam bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void HomeTeamPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
            control.labelHomeTeam.Text = newValue.ToString();
        }

        /// <summary>
        /// AwayTeam bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void AwayTeamPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
            control.labelAwayTeam.Text = newValue.ToString();
        }

        /// <summary>
        /// HomeTeamScore bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void HomeTeamScorePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
            // Score changes use a shorter fade of 350 ms with CubicIn easing. A change made during
            // a running fade sets opacity to 0 and starts a new fade.
            control.Opacity = 0;
            control.labelHomeTeamScore.Text = newValue.ToString();
            control.FadeTo(1, 350, Easing.CubicIn);
        }

        /// <summary>
        /// AwayTeamScore bindable property changed handler.
        /// </summary>
        /// <param name="bindable">Bindable.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private static void AwayTeamScorePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            var control = (Match)bindable;
            control.Opacity = 0;
            control.labelAwayTeamScore.Text = newValue.ToString();
            control.FadeTo(1, 350, Easing.CubicIn);
        }

        #endregion

        private async void HomeListModel_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // While an earlier run is still inside its 500 ms window, further collection changes
            // are dropped rather than queued.
            if (Helpers.Settings.IsMatchesCollapsing)
            {
                return;
            }

            if (Helpers.Settings.IsMatchesCollapsed)
            {
                return;
            }

            // Set before any work, so changes raised during the animation or the ExpandCommand
            // call are ignored.
            Helpers.Settings.IsMatchesCollapsing = true;
            var details = BindingModel.MatchesDetails;

            try
            {
                var collapsedHeight = Converter.ToScreenWidth(11);
                // The target height is one Converter.ToScreenWidth(10.593674) unit per detail plus
                // the collapsed height; with three details that is 3 × ToScreenWidth(10.593674) +
                // ToScreenWidth(11). An empty collection gives exactly the collapsed height.
                var expandedHeight = details.Count * Converter.ToScreenWidth(10.593674) + Converter.ToScreenWidth(11);

                // Both sides are truncated to int, so fractional differences vanish; 41.7 and 41.2
                // both become 41 and count as collapsed. A grid that is not at the collapsed
                // height is animated, while a collapsed grid is expanded through the command.
                if ((int)matchesGrid.HeightRequest != (int)collapsedHeight)
                {
                    var anim = new Animation();

                    // Child animations use fractions of the parent's length. The height grows from
                    // the current rendered Height during the first 75 %, and the list then fades
                    // from 0 to 1 during the last 25 %.
                    anim.Add(.75, 1, new Animation(v => matchesList.Opacity = v, 0, 1));
                    anim.Add(0, .75, new Animation(v => matchesGrid.HeightRequest = v, matchesGrid.Height, expandedHeight));

                    // Runs under the name "MH" with a 16 ms frame rate over 500 ms. At that
                    // length, the height change takes about 375 ms and the fade about 125 ms.
                    // Commit returns immediately.
                    anim.Commit(this, "MH", 16, 500, Easing.CubicIn);
                }
                else if (details.Where(p => p.IsInDeck).Any())
                {
                    (BindingContext as MatchBindingModel).ExpandCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex);
            }

            // The delay matches the 500 ms animation length, keeping the busy flag set until the
            // committed animation has finished.
            await Task.Delay(500);
            Helpers.Settings.IsMatchesCollapsing = false;
        }
    }
}
