/*
 * Maps a navigation path to MessagingCenter messages that open the matching screen or menu item,
 * comparing paths in lower case. Any unknown path goes back to the main screen.
 */
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
	public class PathNavigationService
	{
		public const string CARD_GAME = "cardgame";
		public const string CARD_FUSION = "cardgame/index/fusion";
		public const string CONTEST_JOIN = "contests/join";
		public const string CONTEST_CLAIMWINNINGS = "contests/claimwinnings";
		public const string USER_PLAYERINVENTORY = "user/playerinventory";
		public const string USER_PLAYERINVENTORY_PACKS = "user/playerinventory#packs";

		public void Navigate(string action)
		{
			// ToLower makes the match ignore case, so "CardGame" matches CARD_GAME; a null action
			// throws.
			switch (action.ToLower())
			{
				case CARD_GAME:
					MessagingCenter.Send<object>(this, MessagingEvents.NavigateCardBattle);
					break;
				case CARD_FUSION:
					MessagingCenter.Send<object>(this, MessagingEvents.NavigateFuseCard);
					break;
				case CONTEST_JOIN:
					MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.NewContests);
					break;
				case USER_PLAYERINVENTORY:
					MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Inventory);
					break;
				// Selects the Inventory menu item first and then sets its Packs tab, in that
				// order.
				case USER_PLAYERINVENTORY_PACKS:
					MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Inventory);
					MessagingCenter.Send<object, InventoryTab>(this, MessagingEvents.SetInventoryTab, InventoryTab.Packs);
					break;
				// Sends the claim-winnings message before switching the menu to Contests.
				case CONTEST_CLAIMWINNINGS:
					MessagingCenter.Send<object>(this, MessagingEvents.ShowClaimWinnings);
					MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Contests);
					break;
				default:
					MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Main);
					break;
			}
		}
	}
}
