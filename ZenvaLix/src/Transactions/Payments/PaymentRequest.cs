/*
 * Carries what a payment provider needs to request a payment: the order, the payment method, an
 * optional existing payment, the amount, and extra string properties.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments
{
    public class PaymentRequest
    {
        public PaymentRequest(PurchaseOrder purchaseOrder, Payment payment)
        {
            // Both the method and the amount are taken from the existing payment. The amount is
            // paired with the order's billing currency.
            PaymentMethod = payment.PaymentMethod;
            PurchaseOrder = purchaseOrder;
            Payment = payment;
            Amount = new Money(payment.Amount, purchaseOrder.BillingCurrency);
            AdditionalProperties = new Dictionary<string, string>();
        }

        public PaymentRequest(PurchaseOrder purchaseOrder, PaymentMethod paymentMethod, Money amount)
        {
            // Payment stays null here; this is the case in which
            // DefaultPaymentMethodService.RequestPayment creates one.
            PaymentMethod = paymentMethod;
            PurchaseOrder = purchaseOrder;
            Amount = amount;
            AdditionalProperties = new Dictionary<string, string>();
        }

        public PaymentMethod PaymentMethod { get; set; }
        public Payment Payment { get; set; }
        public PurchaseOrder PurchaseOrder { get; set; }

        public Money Amount { get; set; }

        public IDictionary<string, string> AdditionalProperties { get; set; }
    }
}
