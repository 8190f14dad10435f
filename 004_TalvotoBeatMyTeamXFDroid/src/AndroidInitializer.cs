/*
 * Registers Android implementations with the Prism container and picks some of them from the app's
 * configuration settings: a single TapsellImplementation instance only when AdProviderTypeId is 1,
 * and the IStoreManager by ProviderTypeId.
 */
using Talvoto.BeatMyTeam.XF.Ads;
using Talvoto.BeatMyTeam.XF.Droid.Ads;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.Ioc;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            if (App.ConfigurationSettings.BeatMyTeamService.AdProviderTypeId == 1)
            {
                // RegisterInstance hands the container this already-built object, so every resolve
                // returns it.
                containerRegistry.RegisterInstance<ITapsellImplementation>(new TapsellImplementation());
            }

            containerRegistry.RegisterSingleton<IAppTerminationService, AppTerminationService>();

            // ProviderTypeId 5 selects CafeBazaarManager; every other value falls back to
            // GooglePlayManager.
            if (App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId == 5)
            {
                containerRegistry.RegisterSingleton<IStoreManager, CafeBazaarManager>();
            }
            else
            {
                containerRegistry.RegisterSingleton<IStoreManager, GooglePlayManager>();
            }
        }
    }
}
