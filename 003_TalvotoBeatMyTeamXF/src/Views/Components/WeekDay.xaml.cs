/*
 * A Grid component whose bindable Number is shown in a label and whose bindable IsDisabled flag
 * dims it and turns it off. Both properties push their changes into the visual tree through static
 * property-changed callbacks.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeekDay : Grid
    {
        /// <summary>
        /// The binding is two-way and the default is null, so the callback does not run and the
        /// label keeps its XAML text until a value is set.
        /// </summary>
        public static readonly BindableProperty NumberProperty =
            BindableProperty.Create("Number", typeof(string), typeof(WeekDay), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: NumberPropertyChanged);

        public string Number
        {
            get { return (string)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }

        public static readonly BindableProperty IsDisabledProperty =
            BindableProperty.Create("IsDisabled", typeof(bool), typeof(WeekDay), false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsDisabledPropertyChanged);

        public bool IsDisabled
        {
            get { return (bool)GetValue(IsDisabledProperty); }
            set { SetValue(IsDisabledProperty, value); }
        }

        private static void NumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value leaves the label's current text in place instead of clearing it.
            if (newValue == null)
                return;
            ((WeekDay)bindable).labelNumber.Text = newValue.ToString();
        }

        private static void IsDisabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
                return;
            // Only a true value acts, so setting false later leaves the opacity and IsEnabled
            // unchanged.
            if (!(bool)newValue)
                return;
            var wdBindable = (WeekDay)bindable;
            // Half opacity dims the whole grid, and setting IsEnabled to false stops it from
            // taking input.
            wdBindable.Opacity = 0.5;
            wdBindable.IsEnabled = false;
        }

        private static void IsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public WeekDay()
        {
            // Creates labelNumber from the XAML, and the Number callback writes its text there.
            InitializeComponent();
        }
    }
}
