/*
 * Builds the login page from its XAML, then calls Subscribe on its binding context if it is a
 * ViewModelBase.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            // Runs first because the XAML may set BindingContext; if it is null or another type,
            // Subscribe is skipped.
            InitializeComponent();

            (BindingContext as ViewModelBase)?.Subscribe();
        }
    }
}
