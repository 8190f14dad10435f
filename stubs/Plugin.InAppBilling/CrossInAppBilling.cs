// Stand-in for Plugin.InAppBilling's entry point: one store client for the app.
namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }
}
