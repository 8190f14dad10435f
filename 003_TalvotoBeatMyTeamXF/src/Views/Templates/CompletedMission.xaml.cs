/*
 * A reusable card view for a completed mission, exposing Title, BarImageSource and AcceptCommand
 * as bindable properties. Title is pushed into the title label on every change. When the binding
 * context changes, a set AcceptCommand is handed to the claim button and the bar image's width is
 * recomputed from the title label's font size.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedMission : ContentView
    {
        /// <summary>
        /// The change handler writes each new value into the title label, so the label follows
        /// every later assignment too.
        /// </summary>
        public static readonly BindableProperty titleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(CompletedMission), string.Empty,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as CompletedMission).title.Text = (string)newValue;
            });

        public string Title
        {
            get => (string)GetValue(titleProperty);
            set => SetValue(titleProperty, value);
        }


        public static readonly BindableProperty barImageProperty =
        BindableProperty.Create(nameof(BarImageSource), typeof(string), typeof(CompletedMission), string.Empty);

        public string BarImageSource
        {
            get => (string)GetValue(barImageProperty);
            set => SetValue(barImageProperty, value);
        }
        public static readonly BindableProperty AcceptCommandProperty =
               BindableProperty.Create(nameof(AcceptCommand), typeof(Command), typeof(CompletedMission), null);

        public Command AcceptCommand
        {
            get => (Command)GetValue(AcceptCommandProperty);
            set => SetValue(AcceptCommandProperty, value);
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Copied only here: AcceptCommand has no change handler, so a later assignment does
            // not reach the button. Unset, the button keeps the XAML's ClaimMissionCommand binding.
            if (AcceptCommand != null)
                claimButton.TappedCommand = AcceptCommand;
            // Requires a FontSizeConverter under that resource key; otherwise the as-cast yields
            // null and this throws. If ConvertWith returns 1, the width request is 310 - 161 =
            // 149.
            imageBar.WidthRequest = 310 - 161 * (Application.Current.Resources["FontSizeConverter"] as Converters.FontSizeConverter).ConvertWith(title.FontSize);
        }
        public CompletedMission()
        {
            // Builds the named elements title, claimButton and imageBar that the handlers above
            // use.
            InitializeComponent();
        }
    }
}
