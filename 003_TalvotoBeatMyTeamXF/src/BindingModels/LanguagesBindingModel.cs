/*
 * Describes one language choice; Id and Culture are plain auto-properties, and only Language
 * raises change notification through SetProperty.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class LanguagesBindingModel : BindingModelBase
    {
        public long Id { get; set; }
        public string Culture { get; set; }
        private string _language;
        public string Language { get => _language; set => SetProperty(ref _language, value); }
    }
}
