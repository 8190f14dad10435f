/*
 * Supplies a fixed list of three news items built in code for a news screen; no service or network
 * call is made. The constructor creates the model, wires the close command and then calls Init to
 * fill the list. The close command sends a BackNavigation message through MessagingCenter with
 * this view model as sender, leaving the navigation to whatever subscribes to it. Subscribe and
 * Unsubscribe are empty because this view model listens to no messages.
 */
#region

using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Prism.Commands;
using Xamarin.Forms;

#endregion

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class NewsViewModel : ViewModelBase
    {
        #region Properties
        public NewsBindingModel Model { get; }
        #endregion

        #region Commands
        public DelegateCommand CloseTappedCommand { get; set; }
        #endregion

        #region Methods
        private void Init()
        {
            // Replaces Model.News with a new list rather than adding to it. Each item asks
            // Converter.ToScreenHeight for the same value, so all three rows get one shared height
            // request. The first and third entries repeat title, source, date and time and differ
            // only in description length.
            Model.News = new List<NewBindingModel>
                        {
                            new NewBindingModel
                            {
                                HeightRequest = Converter.ToScreenHeight(38),
                                Title = "MLSsoccer.com injury report",
                                Source = "Bundesliga",
                                Date = "15 JAN",
                                Time = "15:30",
                                Description =
                                    "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum."
                            },
                            new NewBindingModel
                            {
                                HeightRequest = Converter.ToScreenHeight(38),
                                Title = "Crew SC Legend Schelotto:I would love to coach in MLS in the future",
                                Source = "BBC",
                                Date = "18 DEC",
                                Time = "14:00",
                                Description =
                                    "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur."
                            },
                            new NewBindingModel
                            {
                                HeightRequest = Converter.ToScreenHeight(38),
                                Title = "MLSsoccer.com injury report",
                                Source = "Bundesliga",
                                Date = "15 JAN",
                                Time = "15:30",
                                Description =
                                    "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua."
                            }
                        };
        }

        /// <summary>
        /// Empty override of the ViewModelBase lifecycle hook; there is nothing to register for.
        /// </summary>
        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
        }

        #endregion

        #region Constructors
        public NewsViewModel()
        {
            // Model must exist before Init runs, since Init writes Model.News.
            Model = new NewsBindingModel();

            //Commands
            CloseTappedCommand = new DelegateCommand(() => { MessagingCenter.Send<object>(this, MessagingEvents.BackNavigation); });

            //Init
            Init();
        }
        #endregion
    }
}
