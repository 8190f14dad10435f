/*
 * Builds a bindable group of bundles from a UserBundleGroupDto. The constructor sets the Id,
 * derives BundleType and the title from the group name, and caps the end date. It then wraps each
 * user bundle in a BundleBindingModel, keeping source order. TimeLeft is not computed here and
 * keeps its default until something assigns it.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents;
using Talvoto.BeatMyTeam.XF.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class BundleGroupBindingModel : BindingModelBase
    {
        private long _id;
        public long Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private TimeSpan _timeLeft;
        public TimeSpan TimeLeft
        {
            get => _timeLeft;
            set => SetProperty(ref _timeLeft, value);
        }

        private DateTime _endDate;
        public DateTime EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        private ObservableCollection<BundleBindingModel> _bundles;
        public ObservableCollection<BundleBindingModel> Bundles
        {
            get => _bundles;
            set => SetProperty(ref _bundles, value);
        }

        public BundleGroupType BundleType { get; private set; }

        public BundleGroupBindingModel(UserBundleGroupDto userBundleGroup)
        {
            _id = userBundleGroup.Id;
            SetTitle(userBundleGroup);
            SetEndDate(userBundleGroup);
            SetBundles(userBundleGroup);
        }

        private void SetTitle(UserBundleGroupDto userBundleGroup)
        {
            // If the name does not parse as a BundleGroupType, TryParse leaves bundleType at the
            // enum's default value. That default then drives both BundleType and the switch.
            Enum.TryParse(userBundleGroup.BundleGroup.Name, out BundleGroupType bundleType);

            BundleType = bundleType;

            switch (bundleType)
            {
                case BundleGroupType.Bonus:
                case BundleGroupType.Offer:
                    _title = Translations.Get(userBundleGroup.BundleGroup.Name);
                    break;
                case BundleGroupType.Upgrade:
                case BundleGroupType.Scout:
                    // Upgrade and Scout titles use the first user bundle's content, so the group
                    // must hold at least one bundle or First throws. The translated text is used
                    // as a format string, filled with the player name and the upgrade level as an
                    // integer.
                    var content = JsonConvert.DeserializeObject<PlayerUpgradeContent>(userBundleGroup.UserBundles.First().BundleContent);
                    _title = string.Format(Translations.Get(userBundleGroup.BundleGroup.Name), content.Name, (int)content.UpgradeLevel);
                    break;
                // Any other group type leaves _title null.
                default:
                    break;
            }
        }

        private void SetEndDate(UserBundleGroupDto userBundleGroup)
        {
            // The end is 48 hours after SeenDate but never later than the group's own EndDate. For
            // example, seen at 10:00 gives 10:00 two days later unless the group ends sooner.
            // SeenDate must have a value.
            var endDate = userBundleGroup.SeenDate.Value.AddHours(48);
            if(endDate > userBundleGroup.BundleGroup.EndDate)
            {
                endDate = userBundleGroup.BundleGroup.EndDate;
            }
            _endDate = endDate;
        }

        private void SetBundles(UserBundleGroupDto userBundleGroup)
        {
            var bundles = new ObservableCollection<BundleBindingModel>();
            foreach(var userBundle in userBundleGroup.UserBundles)
            {
                bundles.Add(new BundleBindingModel(userBundle));
            }
            _bundles = bundles;
        }
    }
}
