// Stand-in for the MarcTron AdMob plugin's entry point: one ad client for the app.
namespace MarcTron.Plugin
{
    public static class CrossMTAdmob
    {
        public static MTAdmobImplementation Current { get; } = new MTAdmobImplementation();
    }
}
