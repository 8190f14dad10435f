/*
 * Holds bindable state for an upcoming-contest carousel; its command sends a MessagingCenter
 * message asking the menu to select the new-contests view, and RemoveHeader drops repeated
 * adjacent header entries.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
	public class ContestUpcommingCarouselBindingModel : BindingModelBase
	{
		private bool _isShowMore;
		private ObservableCollection<ContestBindingModel> _contests;

		public bool IsShowMore { get => _isShowMore; set => SetProperty(ref _isShowMore, value); }
		public ObservableCollection<ContestBindingModel> Contests { get => _contests; set => SetProperty(ref _contests, value); }
		public string JoinMoreContest => Translations.Get("Seems like you don't have any upcoming contests. JOIN some now!");

		public DelegateCommand _joinSomeMoreCommand;
		public DelegateCommand JoinSomeMoreCommand => _joinSomeMoreCommand ?? (_joinSomeMoreCommand = new DelegateCommand(() =>
		{
			MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.NewContests);
		}));

		public void RemoveHeader()
		{
			var listOfIndex = new List<int>();
			for(int i = 0; i < Contests.Count; i++)
			{
				// Collects the second of two adjacent headers unless it is the last item; headers
				// at 0, 1, 2 among five items collect 1 and 2.
				if(Contests[i].IsHeader && i + 1 < Contests.Count - 1 && Contests[i+1].IsHeader)
				{
					listOfIndex.Add(i + 1);
				}
			}

			// Removing the highest index first keeps the remaining collected indices valid.
			listOfIndex.Reverse();
			foreach(int remove in listOfIndex)
			{
				Contests.RemoveAt(remove);
			}
		}
	}
}
