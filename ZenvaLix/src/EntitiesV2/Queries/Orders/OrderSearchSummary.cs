/*
 * A plain data holder with settable properties describing one order: id, number, customer, status,
 * submission time, store, currency and total.
 */
using System;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
	public class OrderSearchSummary
	{
		public int OrderId { get; set; }
		public string OrderNumber { get; set; }
		public string CustomerName { get; set; }
		public string OrderStatus { get; set; }
		public DateTime Submitted { get; set; }
		public string StoreName { get; set; }
		public string Currency { get; set; }
        public decimal OrderTotal { get; set; }

	}
}
