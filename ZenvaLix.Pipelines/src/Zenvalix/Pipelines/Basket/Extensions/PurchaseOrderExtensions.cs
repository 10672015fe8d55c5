using System;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Basket.Extensions
{
    /// <summary>
    /// The remaining discount is kept as a string order property under "_remaining_discount".
    /// </summary>
    public static class PurchaseOrderExtensions
    {
        /// <summary>
        /// Sets the remaining discount. Does not calculate anything new.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="remainingDiscount">The remaining discount.</param>
        public static void SetRemainingDiscount(this PurchaseOrder purchaseOrder, decimal remainingDiscount)
        {
            // Written in invariant form so the invariant-culture parse in GetRemainingDiscount
            // reads it back.
            purchaseOrder["_remaining_discount"] = remainingDiscount.ToInvariantString();
        }

        /// <summary>
        /// Gets the remaining discount. Does not calulate anything.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public static decimal GetRemainingDiscount(this PurchaseOrder purchaseOrder)
        {
            decimal remainingDiscount;
            
            // On a failed parse the result is 0. AllowDecimalPoint alone rejects a sign or group
            // separators, so a negative value reads as 0.
            Decimal.TryParse(purchaseOrder["_remaining_discount"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out remainingDiscount);

            // Only a positive value is returned.
            if (remainingDiscount > 0)
                return remainingDiscount;

            return 0;
        }

        /// <summary>
        /// Clears the remaining discount from the <see cref="PurchaseOrder"/>.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        public static void ClearRemainingDiscount(this PurchaseOrder purchaseOrder)
        {
            // SingleOrDefault throws if more than one property has this key.
            var remainingDiscount = purchaseOrder.OrderProperties.SingleOrDefault(x => x.Key == "_remaining_discount");
            if (remainingDiscount != null)
                purchaseOrder.RemoveOrderProperty(remainingDiscount);
        }
    }
}
