/*
 * Holds one notification for display: its type, text and read and new flags, plus the linked
 * division level, pack or contest. It also holds content fields, validity dates, a medal image and
 * grouped prize lists. Every property raises change notifications through SetProperty. UserCommand
 * is assigned from outside this class. GotItCommand is built lazily; when it runs, it publishes
 * this item through MessagingCenter under NotificationGotIt, so the subscriber decides what
 * acknowledging the notification does.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NotificationItemBindingModel : BindingModelBase
    {
        /// <summary>
        /// Never created here; it stays null until a caller assigns it.
        /// </summary>
        public DelegateCommand<object> UserCommand { get; set; }
        private bool _isTiers;
        private long _id;
        private long _notificationTypeId;
        private string _notificationTypeName;
        private string _message;
        private bool _new;
        private bool _read;
        private bool _isModal;
        private string _title;
        private string _mainImageName;
        private long? _reachedDivisionLevelId;
        private string _reachedDivisionLevelName;
        private long? _packId;
        private long? _contestId;
        private bool _active;
        private string _contentType;
        private string _contentValue;
        private DateTime? _startDate;
        private DateTime? _expirationDate;
        private DateTime _createdDate;
        private string _medalImage;
        /// <summary>
        /// Each entry is a header with its prizes. Replacing the list raises a change event, but
        /// adding to the same list does not.
        /// </summary>
        private List<PrizeListBindingModel> _prizes;

        public bool IsTiers { get => _isTiers; set => SetProperty(ref _isTiers, value); }
        public long Id { get => _id; set => SetProperty(ref _id, value); }
        public long NotificationTypeId { get => _notificationTypeId; set => SetProperty(ref _notificationTypeId, value); }
        public string NotificationTypeName { get => _notificationTypeName; set => SetProperty(ref _notificationTypeName, value); }
        public string Message { get => _message; set => SetProperty(ref _message, value); }
        public bool New { get => _new; set => SetProperty(ref _new, value); }
        public bool Read { get => _read; set => SetProperty(ref _read, value); }
        public bool IsModal { get => _isModal; set => SetProperty(ref _isModal, value); }
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public string MainImageName { get => _mainImageName; set => SetProperty(ref _mainImageName, value); }
        public long? ReachedDivisionLevelId { get => _reachedDivisionLevelId; set => SetProperty(ref _reachedDivisionLevelId, value); }
        public string ReachedDivisionLevelName { get => _reachedDivisionLevelName; set => SetProperty(ref _reachedDivisionLevelName, value); }
        public long? PackId { get => _packId; set => SetProperty(ref _packId, value); }
        public long? ContestId { get => _contestId; set => SetProperty(ref _contestId, value); }
        public bool Active { get => _active; set => SetProperty(ref _active, value); }
        public string ContentType { get => _contentType; set => SetProperty(ref _contentType, value); }
        public string ContentValue { get => _contentValue; set => SetProperty(ref _contentValue, value); }
        public DateTime? StartDate { get => _startDate; set => SetProperty(ref _startDate, value); }
        public DateTime? ExpirationDate { get => _expirationDate; set => SetProperty(ref _expirationDate, value); }
        /// <summary>
        /// Not nullable, unlike StartDate and ExpirationDate, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get => _createdDate; set => SetProperty(ref _createdDate, value); }
        public string MedalImage { get => _medalImage; set => SetProperty(ref _medalImage, value); }
        public List<PrizeListBindingModel> Prizes { get => _prizes; set => SetProperty(ref _prizes, value); }

        /// <summary>
        /// Public backing field for GotItCommand; a value assigned here before the first access is
        /// the command GotItCommand returns.
        /// </summary>
        public DelegateCommand _gotItCommand;
        /// <summary>
        /// The command has no CanExecute check, so it can run any number of times and sends one
        /// message each time.
        /// </summary>
        public DelegateCommand GotItCommand => _gotItCommand ?? (_gotItCommand = new DelegateCommand(() =>
        {
            MessagingCenter.Send(this, MessagingEvents.NotificationGotIt);
        }));
    }
}
