/*
 * Holds a single string, PrivacySource, that a bound view reads to show privacy content, and
 * writes it through SetProperty.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PrivacyBindingModel : BindingModelBase
    {
        #region Members
        private string _privacySource;
        public string PrivacySource
        {
            set => SetProperty(ref _privacySource, value);
            get => _privacySource;
        }

        #endregion
    }

}
