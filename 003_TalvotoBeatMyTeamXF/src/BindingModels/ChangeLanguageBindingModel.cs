/*
 * Backs the language-change screen with a loading flag, the chosen language name and the list of
 * languages to choose from.
 */
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ChangeLanguageBindingModel : BindingModelBase
    {
        private bool _IsLoading;
        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }

        private string _language;
        public string Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        private ObservableCollection<LanguagesBindingModel> _languages;
        public ObservableCollection<LanguagesBindingModel> Languages
        {
            get => _languages;
            set => SetProperty(ref _languages, value);
        }

        /// <summary>
        /// Starts in the loading state with an empty, non-null list, so a view can bind before any
        /// languages are added.
        /// </summary>
        public ChangeLanguageBindingModel()
        {
            IsLoading = true;
            Languages = new ObservableCollection<LanguagesBindingModel>();
        }
    }
}
