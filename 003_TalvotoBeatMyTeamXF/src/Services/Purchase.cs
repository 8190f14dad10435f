/*
 * Store-neutral purchase record built by both purchase services; Token holds the store's purchase
 * token, which is needed to consume the purchase later.
 */
using System;
using Plugin.InAppBilling;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class Purchase
    {
        public string Id { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public string ProductId { get; set; }
        public string Token { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
    }
}
