/*
 * Wraps a collection of event entries so that a view can bind to it and be notified when the
 * collection is replaced.
 */
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.API.Enumerations;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestEventsBindingModel : BindingModelBase
    {

        private ObservableCollection<ContestEventBindingModel> _contestEvents;
        public ObservableCollection<ContestEventBindingModel> ContestEvents
        {
            get => _contestEvents;
            set => SetProperty(ref _contestEvents, value);
        }
        public ContestEventsBindingModel()
        {


        }
    }
}
