/*
 * Finds purchase orders in a date window, optionally narrowed to one order status and a set of
 * product catalog groups. It projects them to PurchaseOrderSummary rows sorted newest first. The
 * LINQ query is built step by step and runs only when ToList is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using NHibernate;
using NHibernate.Linq;


namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class OrdersByStatusAndRangeQuery : ICannedQuery<PurchaseOrderSummary>
    {
        private readonly DateTime _completedAfter;
        private readonly DateTime _completedBefore;
        private readonly OrderStatus _orderStatus;
        private readonly IList<ProductCatalogGroup> _productCatalogGroups;

        public OrdersByStatusAndRangeQuery(DateTime completedAfter, DateTime completedBefore, OrderStatus orderStatus = null, IList<ProductCatalogGroup> productCatalogGroups = null)
        {
            _completedAfter = completedAfter;
            _completedBefore = completedBefore;
            _orderStatus = orderStatus;
            _productCatalogGroups = productCatalogGroups;
        }

        #region ICannedQuery<PurchaseOrderSummary> Members

        public IEnumerable<PurchaseOrderSummary> Execute(ISession session)
        {
            // Orders without a CompletedDate are matched on CreatedDate instead. Both bounds are
            // inclusive, so an order completed exactly at _completedBefore is included.
            var query = session.Query<PurchaseOrder>().Where(x => (x.CompletedDate == null && x.CreatedDate >= _completedAfter && x.CreatedDate <= _completedBefore) || (x.CompletedDate >= _completedAfter && x.CompletedDate <= _completedBefore));

            // A null status, or a null group list below, leaves that filter off.
            if (_orderStatus != null)
            {
                query = query.Where(x => x.OrderStatus == _orderStatus);
            }

            if (_productCatalogGroups != null)
            {
                query = query.Where(x => _productCatalogGroups.Contains(x.ProductCatalogGroup));
            }

            // The primary sort is on completion date, and creation date breaks ties.
            query = query.OrderByDescending(x => x.CompletedDate).ThenByDescending(x => x.CreatedDate);

            // The projection runs in the database. Uncompleted orders get their creation date as
            // CompletedDate, a null total becomes 0, and CustomerName joins the billing first and
            // last names with one space.
            return query
                .Select(x => new PurchaseOrderSummary
                                 {
                                     OrderId = x.OrderId,
                                     OrderNumber = x.OrderNumber,
                                     CustomerName = x.BillingAddress.FirstName + " " + x.BillingAddress.LastName,
                                     CompletedDate = (x.CompletedDate ?? x.CreatedDate),
                                     OrderTotal = (x.OrderTotal.GetValueOrDefault(0)),
                                     BillingCurrencyIsoCode = x.BillingCurrency.ISOCode,
                                     ProductCatalogGroupId = x.ProductCatalogGroup.ProductCatalogGroupId,
                                     ProductCatalogGroupName = x.ProductCatalogGroup.Name
                                 }
                ).ToList();
        }

        #endregion
    }

    /// <summary>
    /// The flat result row of OrdersByStatusAndRangeQuery. For orders not yet completed,
    /// CompletedDate holds the creation date.
    /// </summary>
    public class PurchaseOrderSummary
    {
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string CustomerName { get; set; }
        public DateTime CompletedDate { get; set; }
        public decimal OrderTotal { get; set; }
        public string BillingCurrencyIsoCode { get; set; }
        public int ProductCatalogGroupId { get; set; }
        public string ProductCatalogGroupName { get; set; }
    }
}
