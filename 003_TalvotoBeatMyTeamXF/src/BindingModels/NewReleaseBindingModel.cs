/*
 * Describes an available app release, its install link and whether updating is mandatory. It is
 * built on Prism's BindableBase directly rather than on BindingModelBase.
 */
using Prism.Mvvm;
using System;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class NewReleaseBindingModel : BindableBase
    {
        private string _version;
        private string _installUrl;
        private bool _mandatoryUpdate;

        public string Version
        {
            get => _version;
            set => SetProperty(ref _version, value);
        }
        public string InstallUrl
        {
            get => _installUrl;
            set => SetProperty(ref _installUrl, value);
        }
        public bool MandatoryUpdate
        {
            get => _mandatoryUpdate;
            set => SetProperty(ref _mandatoryUpdate, value);
        }
        /// <summary>
        /// Values go through the property setters, but no handler can be attached yet during
        /// construction, so no notification reaches a view.
        /// </summary>
        public NewReleaseBindingModel(string version, string installUrl, bool mandatoryUpdate)
        {
            this.Version = version;
            this.InstallUrl = installUrl;
            this.MandatoryUpdate = mandatoryUpdate;
        }
    }
}
