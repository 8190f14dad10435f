/*
 * Holds a registration form model that is created on first access and reset when the view model is
 * built.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class RegisterViewModel : ViewModelBase
    {
        RegisterBindingModel _model;
        public RegisterBindingModel Model { 
            get => _model ?? (_model = new RegisterBindingModel());
            set => SetProperty(ref _model, value);
        }

        public override void Subscribe()
        {
            
        }

        public override void Unsubscribe()
        {
        }

        public RegisterViewModel()
        {
            // Reading Model here goes through the lazy getter, so Reset runs on a freshly created
            // RegisterBindingModel.
            Model.Reset();
        }

    }
}
