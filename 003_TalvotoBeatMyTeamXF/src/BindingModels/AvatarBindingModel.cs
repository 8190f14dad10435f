/*
 * Holds the state of an avatar picker: which of three tabs is active, whether avatars are loading,
 * the user's image and the avatar lists. Field-backed properties notify bound views through
 * SetProperty, but the auto-properties do not.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class AvatarBindingModel : BindingModelBase
    {
        private string _userImage;
        private bool _maleTabIsActive;
        private bool _femaleTabIsActive;
        private bool _objectTabIsActive;
        private bool _AvatarIsLoading;
        private ObservableCollection<AvatarDto> _AvatarList;

        public bool AvatarIsLoading
        {
            get { return _AvatarIsLoading; }
            set { SetProperty(ref _AvatarIsLoading, value); }
        }

        public bool MaleTabIsActive
        {
            get { return _maleTabIsActive; }
            set { SetProperty(ref _maleTabIsActive, value); }
        }
        public bool FemaleTabIsActive
        {
            get { return _femaleTabIsActive; }
            set { SetProperty(ref _femaleTabIsActive, value); }
        }
        public bool ObjectTabIsActive
        {
            get { return _objectTabIsActive; }
            set { SetProperty(ref _objectTabIsActive, value); }
        }
        public string UserImage
        {
            get { return _userImage; }
            set { SetProperty(ref _userImage, value); }
        }

        /// <summary>
        /// A plain auto-property, so assigning it raises no change notification, unlike the
        /// field-backed properties.
        /// </summary>
        public AvatarDto SelectedAvatar { get; set; }

        public ObservableCollection<AvatarDto> AllAvatarList { get; set; }

        public ObservableCollection<AvatarDto> AvatarList
        {
            get { return _AvatarList; }
            set { SetProperty(ref _AvatarList, value); }
        }

        public AvatarBindingModel()
        {
            // Starts on the male tab with the other two flags false. Nothing in this class clears
            // one tab flag when another is set.
            MaleTabIsActive = true;
        }
    }
}
