/*
 * View-bindable message popup with a header, body text, a button label and flags for closing or
 * going to the shop. Only IsLoading and IsVisible are set through the base class's SetProperty;
 * the other properties are plain auto-properties.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class MessageModel : BindingModelBase
    {
        private bool _isLoading;
        private bool _isVisible;

        public bool IsClose { get; set; }

        public string Header { get; set; }

        public bool IsGoShop { get; set; }

        public string Message { get; set; }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public string ButtonText { get; set; }


        public MessageModel(string header = null,
                            string message = null,
                            bool isGoShop = false,
                            bool isClose = true,
                            string buttonText = null)
        {
            Header = header;
            Message = message;
            IsClose = isClose;
            IsGoShop = isGoShop;
            // The popup starts visible only when a header was supplied.
            IsVisible = Header != null;

            // A null button label falls back to the translation of "OK".
            ButtonText = buttonText ?? Translations.Get("OK");
        }
    }
}
