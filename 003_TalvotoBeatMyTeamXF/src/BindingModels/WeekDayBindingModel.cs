using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// One day of the contest week strip. Tapping it sends ChangeWeekDay with this day as the
    /// sender, and the new-contests view model pages to it.
    /// </summary>
    public class WeekDayBindingModel : BindingModelBase
    {
        #region Members

        public long Id { get; set; }

        private string _number;
        public string Number
        {
            set => SetProperty(ref _number, value);
            get => _number;
        }

        private bool _isActive;
        public bool IsActive
        {
            set => SetProperty(ref _isActive, value);
            get => _isActive;
        }

        private bool _isDisabled;
        public bool IsDisabled
        {
            set => SetProperty(ref _isDisabled, value);
            get => _isDisabled;
        }

        public DelegateCommand CustomTappedCommand { get; }

        #endregion

        public WeekDayBindingModel()
        {
            CustomTappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.ChangeWeekDay));
        }

        public WeekDayBindingModel(GameDayDto gameDay) : this()
        {
            Id = gameDay.Id;
            Number = gameDay.Number.ToString();
        }
    }
}
