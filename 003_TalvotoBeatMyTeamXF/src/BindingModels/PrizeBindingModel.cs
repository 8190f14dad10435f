/*
 * Describes one prize for binding. Its type and text go through SetProperty on write, while
 * Quantity is a plain string auto-property and Id can be set only inside the assembly.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PrizeBindingModel : BindingModelBase
    {
        #region Members

        private string _text;
        private PrizeType _type;

        public string Quantity { get; set; }

        public long Id { get; internal set; }

        public PrizeType Type
        {
            set => SetProperty(ref _type, value);
            get => _type;
        }

        public string Text
        {
            set => SetProperty(ref _text, value);
            get => _text;
        }

        #endregion
    }
}
