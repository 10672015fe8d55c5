/*
 * Inspects a purchase order: whether its lines carry more than one VAT rate, and a multi-line
 * debug dump of its totals followed by each order line's own debug summary, indented by two
 * spaces.
 */
using System;
using System.Linq;
using System.Text;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Extensions
{
    public static class PurchaseOrderExtensions
    {

		public static bool UsesDifferentiatedTax(this PurchaseOrder purchaseOrder)
		{
			// An order with no lines reports false.
			if (purchaseOrder.OrderLines.Count == 0)
				return false;

			var taxRate = purchaseOrder.OrderLines.First().VATRate;

			// Counts the lines that match the first line's rate, and any mismatch means
			// differentiated tax. Example: rates 25, 25 and 12 give 2 of 3 matching, so the result
			// is true.
			return !(purchaseOrder.OrderLines.Count() == purchaseOrder.OrderLines.Where(x => x.VATRate == taxRate).Count());
		}

		public static string ToHumanReadableDebugString(this PurchaseOrder purchaseOrder)
		{
			var sb = new StringBuilder();
			sb.AppendLine(string.Format("OrderId: {0}", purchaseOrder.OrderId));
			sb.AppendLine(string.Format("Discount      : {0:0.00}\tDiscountTotal : {1:0.00}", purchaseOrder.Discount, purchaseOrder.DiscountTotal));
			sb.AppendLine(string.Format("VAT           : {0:0.00}\tTaxTotal : {1:0.00}", purchaseOrder.VAT, purchaseOrder.TaxTotal));
			sb.AppendLine(string.Format("ShippingTotal : {0:0.00}", purchaseOrder.ShippingTotal));
			sb.AppendLine(string.Format("PaymentTotal  : {0:0.00}", purchaseOrder.PaymentTotal));
			sb.AppendLine(string.Format("SubTotal      : {0:0.00}", purchaseOrder.SubTotal));
			sb.AppendLine(string.Format("OrderTotal    : {0:0.00}", purchaseOrder.OrderTotal));
			foreach (var orderLine in purchaseOrder.OrderLines)
			{
				sb.AppendLine(string.Format("  {0}", orderLine.ToHumanReadableDebugString()));
			}
			return sb.ToString();
		}
	}
}
