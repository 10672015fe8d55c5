/*
 * A payment request that also carries a recurrence schedule: the duration unit and count between
 * charges, a start date and an optional cap on recurrences.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// Encapsulates a recurring payment request.
    /// </summary>
    public class RecurringPaymentRequest : PaymentRequest
    {
        public RecurringPaymentRequest(PurchaseOrder purchaseOrder, PaymentMethod paymentMethod, Money amount, DurationUnit durationUnit, int durationBetweenEachRecurrence) : base(purchaseOrder, paymentMethod, amount)
        {
            DurationUnit = durationUnit;
            DurationBetweenEachRecurrence = durationBetweenEachRecurrence;
            // Every request built through this constructor starts with Recurs set to true.
            Recurs = true;
        }

        public bool Recurs { get; set; }
        public DateTime EffectiveFrom { get; set; }

        public DurationUnit DurationUnit { get; set; }

        public int DurationBetweenEachRecurrence { get; set; }

        public int? RecurLimit { get; set; }
    }
}
