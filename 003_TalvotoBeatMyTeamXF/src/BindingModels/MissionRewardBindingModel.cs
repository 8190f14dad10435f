/*
 * Holds the reward attached to a mission: a prize type name and string id, image and thumbnail
 * addresses, a quantity and a reward type. The subclass adds a collectible. Every property only
 * stores its value through SetProperty, and nothing is derived.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MissionRewardBindingModel: BindingModelBase
    {
        private string _prizeTypeName;
        private string _prizeTypeId;
        private string _imageUrl;
        private string _thumbnailUrl;
        private int _quantity;
        private API.DTOs.MissionService.RewardTypes _rewardType;

        #region Properties

        public string PrizeTypeName 
        { 
            get => _prizeTypeName; 
            set => SetProperty(ref _prizeTypeName, value); 
        }
        public string PrizeTypeId
        { 
            get => _prizeTypeId; 
            set => SetProperty(ref _prizeTypeId, value); 
        }
        public string ImageUrl
        { 
            get => _imageUrl; 
            set => SetProperty(ref _imageUrl, value); 
        }
        /// <summary>
        /// The property is spelled ThumnailUrl while its field is _thumbnailUrl, so bindings must
        /// use the property name as written.
        /// </summary>
        public string ThumnailUrl
        { 
            get => _thumbnailUrl; 
            set => SetProperty(ref _thumbnailUrl, value); 
        }
        public int Quantity 
        {
            get => _quantity; 
            set => SetProperty(ref _quantity, value); 
        }
        public API.DTOs.MissionService.RewardTypes RewardType 
        {
            get => _rewardType; 
            set => SetProperty(ref _rewardType, value); 
        }
        #endregion
    }

    /// <summary>
    /// Because this derives from the plain reward, it can be used wherever a
    /// MissionRewardBindingModel is expected, such as MissionBindingModel.Reward, while carrying
    /// the extra collectible.
    /// </summary>
    public class MissionCollectibleRewardBindingModel: MissionRewardBindingModel
    {
        private CollectibleBindingModel _collectibleReward;
        public CollectibleBindingModel CollectibleReward
        { 
            get => _collectibleReward; 
            set => SetProperty(ref _collectibleReward, value); 
        }
    }

}
