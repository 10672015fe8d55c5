/*
 * Holds one fixed row of the order search results. The constructor sets every property, and the
 * private setters keep them unchanged afterwards. Submitted and OrderTotal are nullable, so an
 * order with no submit date or total can still be listed. Status, currency and store are carried
 * as plain text.
 */
using System;

namespace ZenvaLix.Presentation.ViewObjects
{
    /// <summary>
    /// One order in the order search's result list.
    /// </summary>
    public class PurchaseOrderLine
    {
        public PurchaseOrderLine(int orderId, string orderNumber, string customerName, string orderStatus, DateTime? submitted, string currency, string storeName, decimal? orderTotal)
        {
            OrderId = orderId;
            OrderNumber = orderNumber;
            CustomerName = customerName;
            OrderStatus = orderStatus;
            Submitted = submitted;
            Currency = currency;
            StoreName = storeName;
            OrderTotal = orderTotal;
        }

        public int OrderId { get; private set; }
        public string OrderNumber { get; private set; }
        public string CustomerName { get; private set; }
        public string OrderStatus { get; private set; }
        public DateTime? Submitted { get; private set; }
        public string Currency { get; private set; }
        public string StoreName { get; private set; }
        public decimal? OrderTotal { get; private set; }
    }
}
