/*
 * Backs the privacy page. A LoadPrivacy message makes Init copy the configured privacy address
 * into the bound Model. The close command navigates back and disables itself until that navigation
 * completes. Subscribe and Unsubscribe add and remove the message listener.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using System.Threading.Tasks;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
	public class PrivacyViewModel : ViewModelBase
	{
		private readonly BMTNavigationService _navigationService;
		public DelegateCommand CloseTappedCommand { get; }
		public PrivacyBindingModel Model { get; }


		private async Task Close()
		{
			// Turning off CanExecute disables CloseTappedCommand through ObservesCanExecute, which
			// blocks a second back navigation during the await.
			CanExecute = false;
			await _navigationService.BackNavigate();
			CanExecute = true;
		}

		private async Task Init()
		{
			Model.PrivacySource = App.ConfigurationSettings.BeatMyTeamService.ExternalUrls.Privacy;
		}

		public override void Subscribe()
		{
			Xamarin.Forms.MessagingCenter.Subscribe<object>(this, MessagingEvents.LoadPrivacy,
				async (s) => { await Init(); });
		}

		public override void Unsubscribe()
		{
			Xamarin.Forms.MessagingCenter.Unsubscribe<object>(this, MessagingEvents.LoadPrivacy);
		}

		public PrivacyViewModel(BMTNavigationService navigationService)
		{
			_navigationService = navigationService;
			Model = new PrivacyBindingModel();
			CloseTappedCommand = new DelegateCommand(async () => { await Close(); })
				.ObservesCanExecute(() => CanExecute);
		}
	}
}
