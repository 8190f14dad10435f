/*
 * Defines a tab-style button whose Text, ExtraText and IsActive bindable properties drive its XAML
 * children. Changes to the text properties are copied into the label and extraLabel elements.
 * IsActive fades the whole control between full and half opacity.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Talvoto.BeatMyTeam.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabButton : CustomMrGrid
    {
        public TabButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each property registers a static callback that Xamarin.Forms calls with the owning
        /// control when the value changes.
        /// </summary>
        public static readonly BindableProperty ExtraTextProperty = BindableProperty.Create(nameof(ExtraText), typeof(string), typeof(TabButton), propertyChanged: ExtraTextPropertyChanged);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TabButton), propertyChanged: TextPropertyChanged);
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(TabButton), propertyChanged: IsActivePropertyChanged, defaultValue: false);

        public string ExtraText
        {
            get => (string)GetValue(ExtraTextProperty);
            set => SetValue(ExtraTextProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is skipped, so the label keeps its previous text instead of being
            // cleared.
            if (newValue != null)
            {
                var grid = bindable as TabButton;
                grid.label.Text = newValue.ToString();
            }
        }

        static void ExtraTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var grid = bindable as TabButton;
                grid.extraLabel.Text = newValue.ToString();
            }
        }

        static void IsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // FadeTo animates Opacity over 250 ms and is not awaited. True ends at 1 with
            // ease-out, and false ends at 0.5 with ease-in.
            var grid = (TabButton)bindable;
            bool isActive = (bool)newValue;
            if (isActive)
                grid.FadeTo(1, 250, Easing.CubicOut);
            else
                grid.FadeTo(0.5, 250, Easing.CubicIn);
        }
    }
}
