namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// Holds the terms-of-service content source that the terms view binds to.
    /// </summary>
    public class TermsOfServiceBindingModel : BindingModelBase
    {
        #region Members
        private string _termsOfServiceSource;
        public string TermsOfServiceSource
        {
            set => SetProperty(ref _termsOfServiceSource, value);
            get => _termsOfServiceSource;
        }

        #endregion
    }

}
