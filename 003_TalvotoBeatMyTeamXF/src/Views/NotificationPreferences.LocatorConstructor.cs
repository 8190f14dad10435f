/*
 * Builds a view whose visibility follows the Visible property of a
 * NotificationPreferencesViewModel obtained from the container held by the application's "Locator"
 * resource.
 */
namespace Talvoto.BeatMyTeam.XF.Views
{
#pragma warning disable SA1200 // Using directives should be placed correctly
    using System.Runtime.CompilerServices;
    using Talvoto.BeatMyTeam.API.DTOs.Dtos;
    using Talvoto.BeatMyTeam.Services;
    using Talvoto.BeatMyTeam.XF.ViewModels.Popups;
    using Prism.Navigation;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
#pragma warning restore SA1200 // Using directives should be placed correctly

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPreferences : ContentView
    {
        public NotificationPreferences()
        {
            // Loads the compiled XAML before bindings are attached, so its elements exist first.
            this.InitializeComponent();

            // Bindings
            this.SetBinding(IsVisibleProperty, new Binding(nameof(NotificationPreferencesViewModel.Visible), BindingMode.OneWay));
            // The binding declared above resolves once this context is assigned. This requires a
            // "Locator" resource that is a ViewModelLocator; a missing key or wrong type throws
            // during construction.
            this.BindingContext = ((ViewModelLocator)Application.Current.Resources["Locator"]).Container.Resolve<NotificationPreferencesViewModel>();
        }
    }
}
