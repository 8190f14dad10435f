/*
 * Shows the details of one owned player card. A SetPlayerInfo message carrying a person id
 * triggers Set, which finds that person in the cached inventory and copies formatted values into
 * the bound Model. A SetLoading message goes out before and after that work. On any failure the
 * view model shows a translated error modal, reports the exception to telemetry and navigates
 * back. Upgrading also navigates back, then opens the upgrade popup and passes it Model.Id, so Set
 * must have filled the model first.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Views;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
	public class PlayerInfoViewModel : ViewModelBase
	{
		private readonly ITelemetryService _telemetryService;
		private readonly BMTNavigationService _navigationService;
		private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;


		public PlayerInfoBindingModel Model { get; }
		public DelegateCommand UpgradeCommand { get; }
		public DelegateCommand CloseTappedCommand { get; }

		/// <summary>
		/// Capitalises only the first character and leaves the rest unchanged, so "left" becomes
		/// "Left". Null or empty input gives an empty string rather than throwing.
		/// </summary>
		private string UppercaseFirst(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return string.Empty;
			}
			return char.ToUpper(s[0]) + s.Substring(1);
		}

		/// <summary>
		/// Clearing CanExecute disables CloseTappedCommand through ObservesCanExecute, so repeated
		/// taps cannot start a second back navigation while the first is awaited.
		/// </summary>
		private async Task Close()
		{
			CanExecute = false;
			await _navigationService.BackNavigate();
			CanExecute = true;
		}

		/// <summary>
		/// Leaves this page before opening the popup, and sends the id only after the popup
		/// navigation has completed.
		/// </summary>
		private async Task UpgradePerson()
		{
			await _navigationService.BackNavigate();
			await _navigationService.Navigate(new UpgradeDetailsPlayer(), PageType.Popup);
			Xamarin.Forms.MessagingCenter.Send<object, long>(this, MessagingEvents.SetUpgradePerson, Model.Id);
		}


		private async Task Set(long id)
		{
			try
			{
				Xamarin.Forms.MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

				// If no cached entry has this id, person is null and the next line throws, which
				// the catch handles like any other failure.
				var person = _inventoryPersonsCachingService.Get()
					.Where(p => p.Person.Id == id).FirstOrDefault();

				Model.Id = person.Person.Id;
				Model.Type = person.Person.Type;
				// Legacy cards show a translated label in place of the team name.
				Model.Team = person.IsLegacy ? Translations.Get("LEGACY CARD") : person.GetTeam();
				Model.Level = ((int)person.Level).ToString();
				Model.PlayerImg = $"https://players-cdn.example/playersv2/{person.Person.ExternalId}.png";
				Model.Name = person.Person.Name?.ToUpper();
				Model.Goals = person.Person.Goals ?? default;
				Model.ProgressBar = PersonModel.GetProgress(person.Copies,
					person.UpgradeRequiredCopies);
				Model.Assists = person.Person.Assists ?? default;
				Model.Height = $"{person.Person.Height} CM";
				Model.Weight = $"{person.Person.Weight} KG";
				Model.RedCards = person.Person.RedCards ?? default;
				Model.Rarity = person.Person.Rarity.ToString();
				// Upgrade is offered only for non-legacy cards that also report themselves
				// upgradable.
				Model.UpgradeIsVisible = !person.IsLegacy && person.IsUpgradable;
				Model.IsLegacy = person.IsLegacy;
				Model.YellowCards = person.Person.YellowCards ?? default;
				Model.SubsOnBench = person.Person.SubsOnBench ?? default;
				Model.Appearances = person.Person.Appearances ?? default;
				// The foot value is capitalised before lookup, so "right" is translated through
				// the key "Right".
				Model.Foot = Translations.Get(UppercaseFirst(person.Person?.PreferredFoot));
				Model.LastName = person?.Person?.LastName?.ToUpper();
				Model.MinutesPlayed = person.Person.MinutesPlayed ?? default;
				Model.LastSeasonAppearances = person.PreviousAppearances;
				Model.Nationality = person.Person.Nationality.ToUpper();
				Model.FirstName = person?.Person?.FirstName?.ToUpper();
				Model.PreviousSeasonGoals = person.Person.PreviousGoals ?? default;
				Model.Position = Translations.Get(person.Person.Position.ToString().ToUpper());
				Model.SecondYellowCards = person.Person.SecondYellowCards ?? default;
				// Combines the in and out counts, so 3 in and 5 out shows "3/5".
				Model.Substitute = $"{person.Person.SubsIn}/{person.Person.SubsOut}";
				Model.DateOfBirth = person.Person?.BirthDate?.ToString("dd MMM yyyy").ToUpper();
				// A missing average shows "0". Otherwise it is formatted with two decimals, so 1.5
				// becomes "1.50".
				Model.AverageGoals = person.Person.AverageGoals == null ? "0" :
					person.Person.AverageGoals.Value.ToString("0.00");
				// Goal points are shown only for the POleFootballer type, and every other type
				// gets the fixed text.
				Model.TeamMultyplier = person.Person.Type == API.DTOs.Enums.PersonType.POleFootballer ?
					$"{person.GoalPoints}" : "N/A TM";
				// Uses the first competition's area name with spaces turned into underscores, so
				// "Costa Rica" becomes "Costa_Rica". A person with no competitions gets an empty
				// flag.
				Model.Flag = person.Person.Competitions.Count() > 0 ?
					person.Person.Competitions.First().Area.Name.Replace(' ', '_') : string.Empty;
			}
			catch (Exception ex)
			{
				// Any exception, including a missing person, shows a translated error modal, is
				// sent to telemetry and closes the page.
				Xamarin.Forms.MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
				_telemetryService.TrackException(ex);
				await Close();
			}
			finally
			{
				// Runs on success and failure alike, so the loading indicator turned on at the
				// start is always turned off.
				Xamarin.Forms.MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
			}
		}

		public override void Subscribe()
		{
			// The message payload is the person id. The handler awaits Set, so loading and errors
			// are dealt with inside it.
			Xamarin.Forms.MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetPlayerInfo, async (s, o) => { await Set(o); });
		}

		public override void Unsubscribe()
		{
			Xamarin.Forms.MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetPlayerInfo);
		}

		public PlayerInfoViewModel(BMTNavigationService navigationService, IInventoryPersonsCachingService inventoryPersonsCachingService, ITelemetryService telemetryService)
		{
			// Model is created once and only its properties change later, so views bound to it
			// keep the same instance.
			Model = new PlayerInfoBindingModel();
			_telemetryService = telemetryService;
			_navigationService = navigationService;
			_inventoryPersonsCachingService = inventoryPersonsCachingService;
			UpgradeCommand = new DelegateCommand(async () => { await UpgradePerson(); });
			CloseTappedCommand = new DelegateCommand(async () => { await Close(); })
				.ObservesCanExecute(() => CanExecute);
		}
	}
}
