/*
 * Pairs a ContentView with an Active flag, both raising changes through SetProperty; the backing
 * fields are public too, and writing them directly skips notification.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class IndicatorBindingModel:BindingModelBase
    {
        public ContentView _view;
        public ContentView View
        {
            get
            {
                return _view;
            }
            set
            {
                SetProperty(ref _view, value);
            }
        }
        public bool _active;
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                SetProperty(ref _active, value);
            }
        }
    }
}
