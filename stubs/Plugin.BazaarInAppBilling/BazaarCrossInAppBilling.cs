// Stand-in for the Bazaar billing plugin's entry point: one store client for the app.
namespace Plugin.BazaarInAppBilling
{
    public static class BazaarCrossInAppBilling
    {
        public static BazaarInAppBillingImplementation Current { get; } = new BazaarInAppBillingImplementation();
    }
}
