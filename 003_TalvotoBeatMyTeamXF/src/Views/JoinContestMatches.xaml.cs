/*
 * Displays one row of a contest's match list as a Grid whose labels and sub-grids are driven by
 * bindable properties. Each property has a static change callback that casts the bindable back to
 * this view and writes straight into a named element from the XAML part, so the view keeps no
 * state beyond the property values. The string properties fill labels. IsTitle switches the row
 * between a title layout and a detail layout, and IsEnd switches between an ended layout and a
 * normal one. The callbacks reach XAML elements, so they depend on InitializeComponent having run
 * in the constructor.
 */
using System;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinContestMatches : Grid
    {
        /// <summary>
        /// Like the other name properties, this flows one way from the binding source. Its callback
        /// copies the value's text into labelAwayTeam, so a null value leaves the label empty.
        /// </summary>
        public static readonly BindableProperty AwayTeamNameProperty =
            BindableProperty.Create(nameof(AwayTeamName), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: AwayTeamNamePropertyChanged);
        public string AwayTeamName
        {
            get { return (string)GetValue(AwayTeamNameProperty); }
            set { SetValue(AwayTeamNameProperty, value); }
        }

        public static readonly BindableProperty HomeTeamNameProperty =
            BindableProperty.Create(nameof(HomeTeamName), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: HomeTeamNamePropertyChanged);
        public string HomeTeamName
        {
            get { return (string)GetValue(HomeTeamNameProperty); }
            set { SetValue(HomeTeamNameProperty, value); }
        }

        public static readonly BindableProperty AwayPlayerNameProperty =
            BindableProperty.Create(nameof(AwayPlayerName), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: AwayPlayerNamePropertyChanged);
        public string AwayPlayerName
        {
            get { return (string)GetValue(AwayPlayerNameProperty); }
            set { SetValue(AwayPlayerNameProperty, value); }
        }

        /// <summary>
        /// Both time properties get an apostrophe appended by their callbacks, so a bound value of
        /// "67" appears as 67'.
        /// </summary>
        public static readonly BindableProperty CurrentTimeProperty =
            BindableProperty.Create(nameof(CurrentTime), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: CurrentTimePropertyChanged);
        public string CurrentTime
        {
            get { return (string)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        /// <summary>
        /// Feeds labelMin, which is separate from labelCurrentTime, and adds the same apostrophe
        /// suffix.
        /// </summary>
        public static readonly BindableProperty MinuteProperty =
                 BindableProperty.Create(nameof(Minute), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: MinutePropertyChanged);
        public string Minute
        {
            get { return (string)GetValue(MinuteProperty); }
            set { SetValue(MinuteProperty, value); }
        }

        public static readonly BindableProperty HomePlayerNameProperty =
            BindableProperty.Create(nameof(HomePlayerName), typeof(string), typeof(JoinContestMatches), default(string), BindingMode.OneWay, propertyChanged: HomePlayerNamePropertyChanged);

        public string HomePlayerName
        {
            get { return (string)GetValue(HomePlayerNameProperty); }
            set { SetValue(HomePlayerNameProperty, value); }
        }

        /// <summary>
        /// The default is false and callbacks fire only on a change. So leaving IsTitle unset, or
        /// setting it to false first, never runs the callback, and gridTitle and gridDetails keep
        /// the visibility the XAML gives them.
        /// </summary>
        public static readonly BindableProperty IsTitleProperty = BindableProperty.Create(
           propertyName: "IsTitle",
           returnType: typeof(bool),
           declaringType: typeof(JoinContestMatches),
           defaultValue: false,
           propertyChanged: IsTitlePropertyChanged
           );

        public bool IsTitle
        {
            get { return (bool)GetValue(IsTitleProperty); }
            set { SetValue(IsTitleProperty, value); }
        }

        /// <summary>
        /// The same default-false rule applies here: gridEnd and gridNormal keep their XAML
        /// visibility until IsEnd first becomes true.
        /// </summary>
        public static readonly BindableProperty IsEndProperty = BindableProperty.Create(
           propertyName: "IsEnd",
           returnType: typeof(bool),
           declaringType: typeof(JoinContestMatches),
           defaultValue: false,
           propertyChanged: IsEndPropertyChanged
           );

        public bool IsEnd
        {
            get { return (bool)GetValue(IsEndProperty); }
            set { SetValue(IsEndProperty, value); }
        }

        /// <summary>
        /// The name callbacks accept a null new value; CurrentTime and Minute expect it to be non-null.
        /// They run only when the value actually changes.
        /// </summary>
        private static void HomePlayerNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;
            instance.labelHomePlayer.Text = newValue?.ToString();
        }

        private static void AwayPlayerNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;
            instance.labelAwayPlayer.Text = newValue?.ToString();
        }

        private static void AwayTeamNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;

            instance.labelAwayTeam.Text = newValue?.ToString();
        }
        private static void HomeTeamNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;

            instance.labelHomeTeam.Text = newValue?.ToString();
        }
        private static void CurrentTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;

            instance.labelCurrentTime.Text = newValue.ToString() + "'";
        }
        private static void MinutePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var instance = bindable as JoinContestMatches;

            instance.labelMin.Text = newValue.ToString() + "'";
        }

        /// <summary>
        /// The two grids are always given opposite visibility, so after any change exactly one of
        /// title and details is shown.
        /// </summary>
        private static void IsTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as JoinContestMatches).gridTitle.IsVisible = (bool)newValue;
            (bindable as JoinContestMatches).gridDetails.IsVisible = !(bool)newValue;
            // Only the true case sets gridTitle's margin, through Converter.Thickness. Switching
            // IsTitle back to false leaves that margin in place.
            if ((bool)newValue)
            {
                (bindable as JoinContestMatches).gridTitle.Margin = Converter.Thickness(0, 2, 0, 0);
            }
        }

        /// <summary>
        /// Works like the IsTitle toggle: gridEnd shows when true and gridNormal when false, with
        /// no margin change.
        /// </summary>
        private static void IsEndPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as JoinContestMatches).gridEnd.IsVisible = (bool)newValue;
            (bindable as JoinContestMatches).gridNormal.IsVisible = !(bool)newValue;
        }

        /// <summary>
        /// InitializeComponent creates the named labels and grids that every property callback
        /// writes to.
        /// </summary>
        public JoinContestMatches()
        {
            InitializeComponent();
        }
    }
}
