/*
 * Lists ten purchase states; Purchased is zero, so default(PurchaseState) is Purchased, and
 * Unknown is last at 9.
 */
namespace Talvoto.BeatMyTeam.XF.Services
{
    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Refunded,
        Purchasing,
        Failed,
        Restored,
        Deferred,
        FreeTrial,
        PaymentPending,
        Unknown
    }
}
