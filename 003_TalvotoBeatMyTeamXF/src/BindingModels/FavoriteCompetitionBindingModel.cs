/*
 * Represents one selectable competition tile, with its name, id, image and selection flag. The
 * command built in the constructor publishes SelectFavoriteCompetition through MessagingCenter
 * with this instance as the sender, so a subscriber gets the tapped tile, with its Id and Name,
 * from the sender argument.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class FavoriteCompetitionBindingModel : BindingModelBase
    {
        private DelegateCommand _SelectFavoriteCompetitionCommand;
        /// <summary>
        /// Has a public setter, so the constructor's default command can be swapped out, and the
        /// swap goes through SetProperty.
        /// </summary>
        public DelegateCommand SelectFavoriteCompetitionCommand
        {
            get
            {
                return _SelectFavoriteCompetitionCommand;
            }
            set
            {
                SetProperty(ref _SelectFavoriteCompetitionCommand, value);
            }
        }

        /// <summary>
        /// The command does not change this flag; it is only set from outside.
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                SetProperty(ref _IsSelected, value);
            }
        }
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                SetProperty(ref _Name, value);
            }
        }
        private long _Id;
        public long Id
        {
            get
            {
                return _Id;
            }
            set
            {
                SetProperty(ref _Id, value);
            }
        }
        private string _Image;
        public string Image
        {
            get
            {
                return _Image;
            }
            set
            {
                SetProperty(ref _Image, value);
            }
        }

        public FavoriteCompetitionBindingModel()
        {
            // Sending with no payload argument means only subscribers registered for
            // FavoriteCompetitionBindingModel senders and this event name receive it.
            SelectFavoriteCompetitionCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.SelectFavoriteCompetition);
            });
        }
    }
}
