/*
 * Holds the username being edited on a rename screen, storing it through SetProperty.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ChangeNameBindingModel : BindingModelBase
    {
        private string _username;
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public ChangeNameBindingModel()
        {
        }
    }
}
