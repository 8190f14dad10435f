/*
 * A view model with no state, commands or message subscriptions; both subscription hooks are
 * empty.
 */
namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    class FuseCardViewModel : ViewModelBase
    {
        public FuseCardViewModel()
        {
        }

        public override void Subscribe()
        {
            
        }

        public override void Unsubscribe()
        {
            
        }
    }
}
