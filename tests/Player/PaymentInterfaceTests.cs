/*
 * Checks PaymentInterface as a bare component on a new object. With no payment answer, every call
 * that opens a payment window returns false. Price queries queue handlers per package, and a price
 * reply goes only to the handlers still registered.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Player
{
    public class PaymentInterfaceTests
    {
        private static PaymentInterface NewPayment()
        {
            return new GameObject("Game").AddComponent<PaymentInterface>();
        }

        [Fact]
        public void UnpaidAnswerRefusesAPaidAction()
        {
            PaymentInterface payment = NewPayment();

            Assert.False(payment.OpenPaymentWindow("bonus_pack"));
            Assert.False(payment.OpenPaymentWindow("ship_pack", 7));
            Assert.False(payment.OpenPaymentCampaignWindow(42));
        }

        [Fact]
        public void PriceGoesToTheHandlersStillRegistered()
        {
            PaymentInterface payment = NewPayment();
            var kept = new List<object>();
            var dropped = new List<object>();
            // Kept in a variable because unregistering needs this same delegate instance.
            System.Action<object> droppedHandler = dropped.Add;

            // Querying does not call handlers; they run only when ReceivePackagePrice arrives.
            payment.QueryPackagePrice("bonus_pack", kept.Add);
            payment.QueryPackagePrice("bonus_pack", droppedHandler);
            Assert.Empty(kept);

            payment.UnregisterPackagePrice("bonus_pack", droppedHandler);
            // The reply is "package|price", and each handler gets the part after the bar, here
            // "4.99 EUR".
            payment.ReceivePackagePrice("bonus_pack|4.99 EUR");

            Assert.Equal(new object[] { "4.99 EUR" }, kept);
            Assert.Empty(dropped);
        }
    }
}
