/*
 * Loads one page of order summaries for a dashboard widget. The constructor captures the date
 * window, status list and paging values. Execute filters purchase orders, projects each one to a
 * PurchaseOrderWidgetSummary, and applies Skip and Take. It runs the query with ToList, so the
 * returned list is already loaded and needs no open session afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    /// <summary>
    /// Lists a page of order summaries for the dashboard: completed orders in the status list and
    /// date range, or baskets created in that range.
    /// </summary>
    public class OrdersByCreatedDateRangeAndStatusQuery : ICannedQuery<PurchaseOrderWidgetSummary>
    {
        /// <summary>
        /// Exclusive bounds, checked against CompletedDate for non-basket orders and against
        /// CreatedDate for baskets.
        /// </summary>
        private readonly DateTime _startDateTime;
        private readonly DateTime _endDateTime;
        /// <summary>
        /// Baskets are returned only if this list holds the Basket status, because the second
        /// filter also requires a basket's status to be listed.
        /// </summary>
        private readonly IList<OrderStatus> _orderStatuses;
        /// <summary>
        /// Rows passed over before the page starts; with skip 40 and batch size 20, rows 41 to 60
        /// are returned.
        /// </summary>
        private readonly int _skip;
        private readonly int _batchSize;

        public OrdersByCreatedDateRangeAndStatusQuery(DateTime startDateTime, DateTime endDateTime, IList<OrderStatus> orderStatuses, int skip, int batchSize)
        {
            _startDateTime = startDateTime;
            _endDateTime = endDateTime;
            _orderStatuses = orderStatuses;
            _skip = skip;
            _batchSize = batchSize;
        }

        #region ICannedQuery<PurchaseOrderWidgetSummary> Members

        /// <summary>
        /// Uses the same basket and date rules as the per-store count query but applies no store
        /// restriction. Skip and Take come after the projection, so paging counts one summary row
        /// per order.
        /// </summary>
        public IEnumerable<PurchaseOrderWidgetSummary> Execute(ISession session)
        {
            // Orders from deleted stores are always left out.
            return
                session
                .Query<PurchaseOrder>()
                .Where(x => (x.CompletedDate > _startDateTime && x.CompletedDate < _endDateTime && _orderStatuses.Contains(x.OrderStatus) && !x.ProductCatalogGroup.Deleted) || (x.OrderStatus.OrderStatusId == (int)PurchaseOrder.StatusCode.Basket && !x.ProductCatalogGroup.Deleted))
                .Where(x => x.OrderStatus.OrderStatusId != (int)PurchaseOrder.StatusCode.Basket || (x.CreatedDate > _startDateTime && x.CreatedDate < _endDateTime && _orderStatuses.Contains(x.OrderStatus)))
                .Select(x => new PurchaseOrderWidgetSummary
                                 {
                                     OrderId = x.OrderId,
                                     OrderNumber = x.OrderNumber,
                                     CustomerName = x.BillingAddress.FirstName + " " + x.BillingAddress.LastName,
                                     CompletedDate = x.CreatedDate,
                                     OrderTotal = new Money(x.OrderTotal.Value, x.BillingCurrency).ToString(),
                                     BillingCurrencyIsoCode = x.BillingCurrency.ISOCode,
                                     ProductCatalogGroupId = x.ProductCatalogGroup.ProductCatalogGroupId,
                                     ProductCatalogGroupName = x.ProductCatalogGroup.Name
                                 }).Skip(_skip).Take(_batchSize).ToList();
        }

        #endregion
    }

    public class PurchaseOrderWidgetSummary
    {
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        /// <summary>
        /// Billing first name and last name joined by a single space.
        /// </summary>
        public string CustomerName { get; set; }
        /// <summary>
        /// Set from the order's CreatedDate, not its CompletedDate.
        /// </summary>
        public DateTime CompletedDate { get; set; }
        /// <summary>
        /// Text from Money.ToString built with the order total and billing currency, not a numeric
        /// value.
        /// </summary>
        public string OrderTotal { get; set; }
        public string BillingCurrencyIsoCode { get; set; }
        public int ProductCatalogGroupId { get; set; }
        public string ProductCatalogGroupName { get; set; }
    }
}
