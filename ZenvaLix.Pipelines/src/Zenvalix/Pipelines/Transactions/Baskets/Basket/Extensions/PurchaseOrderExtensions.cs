/*
 * Keeps a running remaining-discount amount on the order as a text property under one key.
 * Separate pipeline tasks can pass the amount along this way and finally remove it.
 */
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions
{
    public static class PurchaseOrderExtensions
    {
        public static void SetRemainingDiscount(this PurchaseOrder purchaseOrder, decimal remainingDiscount)
        {
            purchaseOrder["_remaining_discount"] = remainingDiscount.ToInvariantString();
        }

        public static decimal GetRemainingDiscount(this PurchaseOrder purchaseOrder)
        {
            decimal returnValue;

            decimal.TryParse(purchaseOrder["_remaining_discount"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out returnValue);
            // Parsing allows a decimal point but no sign, so unparsable or negative text yields 0,
            // and the result never goes below 0.
            return returnValue > 0 ? returnValue : 0;
        }

        public static void ClearRemainingDiscount(this PurchaseOrder purchaseOrder)
        {
            OrderProperty remainingDiscountProperty = purchaseOrder.OrderProperties.SingleOrDefault(x => x.Key == "_remaining_discount");
            if (remainingDiscountProperty != null) purchaseOrder.RemoveOrderProperty(remainingDiscountProperty);
        }
    }
}
