/*
 * Shows and hides the NewRelease view by adding it to, and removing it from, the main page's root
 * grid. It keeps a reference to the view so that it can be removed later.
 */
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Views;
using System.Collections.Generic;
using Xamarin.Forms;
namespace Talvoto.BeatMyTeam.XF.Services
{
    public class ReleaseViewService : IReleaseViewService
    {
        private readonly BMTNavigationService _navigationService;

        private NewRelease NewReleaseView;

        public ReleaseViewService(BMTNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void ShowNewReleaseView()
        {
            NewReleaseView = new NewRelease();
            // Content is set during navigation start-up, so this must run after that.
            _navigationService.Content.Children.Add(NewReleaseView);
        }

        public void HideNewReleaseView()
        {
            // Hiding when nothing is shown does nothing.
            if (NewReleaseView != null)
            {
                _navigationService.Content.Children.Remove(NewReleaseView);
                NewReleaseView = null;
            }
        }
    }
}
