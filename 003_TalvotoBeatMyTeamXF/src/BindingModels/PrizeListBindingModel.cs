/*
 * Pairs a header with a list of prizes, forming one titled group of the kind a notification's
 * Prizes list holds.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PrizeListBindingModel : BindingModelBase
    {
        private string _header;
        private List<PrizeBindingModel> _prizes;

        public string Header { get => _header; set => SetProperty(ref _header, value); }
        public List<PrizeBindingModel> Prizes { get => _prizes; set => SetProperty(ref _prizes, value); }
        /// <summary>
        /// The list is stored as given, not copied, so the caller's later edits show here without a
        /// change event.
        /// </summary>
        public PrizeListBindingModel(string header, List<PrizeBindingModel> list)
        {
            Prizes = list;
            Header = header;
        }
    }
}
