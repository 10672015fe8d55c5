/*
 * Helpers for order lines: a combined SKU, a check for a "_generated" entry equal to
 * bool.TrueString, and a tab-separated debug summary of totals, quantity, price, discount, VAT and
 * SKUs.
 */
using System.Text;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Extensions
{
    public static class OrderLineExtensions
    {

		public static string GetSku(this OrderLine orderLine)
		{
		    // Example: Sku "ABC" with VariantSku "RED" gives "ABC-RED"; a null or empty variant
		    // returns the plain Sku.
		    if (!string.IsNullOrEmpty(orderLine.VariantSku)) {
		        return orderLine.Sku + "-" + orderLine.VariantSku;
		    }

		    return orderLine.Sku;
		}

		public static bool IsGenerated(this OrderLine orderline){
			return orderline["_generated"] == bool.TrueString;
		}

		public static string ToHumanReadableDebugString(this OrderLine orderLine)
		{
			var sb = new StringBuilder();

			sb.AppendFormat("Total:{0:0.00}\tQty:{1}\tPrice:{2:0.00}\tDiscount:{3:0.00}\tVATRate:{4:0.00}\tVAT:{5:0.00}\tSku:{6}\tVariantSku:{7}",
				orderLine.Total, orderLine.Quantity, orderLine.Price, orderLine.Discount, orderLine.VATRate, orderLine.VAT, orderLine.Sku, orderLine.VariantSku);

			return sb.ToString();
		}

	}
}
