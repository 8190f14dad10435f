/*
 * Prism BindableBase base for view models that requires Subscribe and Unsubscribe hooks and adds
 * shared IsSubscribed and CanExecute flags, with CanExecute starting true.
 */
using Prism.Mvvm;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public abstract class ViewModelBase : BindableBase
    {
        #region Abstract Methods

        public abstract void Subscribe();
        public abstract void Unsubscribe();

        #endregion

        public bool IsSubscribed { get; set; }
        public bool CanExecute { get; set; } = true;

        public ViewModelBase()
        {
        }
    }
}
