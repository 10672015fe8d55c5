/*
 * Counts purchase orders per store for a dashboard widget, limited to a given set of store ids.
 * The constructor captures the date window, status list and store ids. Execute builds one
 * NHibernate LINQ query from them, runs it with ToList, and turns each store group into a
 * ProductCatalogGroupCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;


namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    /// <summary>
    /// Counts orders per store for allowed stores, using the same basket and date rules as the
    /// widget list.
    /// </summary>
    public class OrderCountByStoreAndStatusQuery : ICannedQuery<ProductCatalogGroupCount>
    {
        /// <summary>
        /// Both bounds are exclusive. For non-basket orders they apply to CompletedDate, and for
        /// baskets to CreatedDate.
        /// </summary>
        private readonly DateTime _completedAfter;
        private readonly DateTime _completedBefore;
        private readonly IList<OrderStatus> _orderStatuses;
        private readonly IList<int> _allowedStoreIds;

        public OrderCountByStoreAndStatusQuery(DateTime completedAfter, DateTime completedBefore, IList<OrderStatus> orderStatuses, IList<int> allowedStoreIds)
        {
            _completedAfter = completedAfter;
            _completedBefore = completedBefore;
            _orderStatuses = orderStatuses;
            _allowedStoreIds = allowedStoreIds;
        }

        #region ICannedQuery Members

        /// <summary>
        /// The first Where admits non-deleted stores' orders that are either completed in the
        /// window with a listed status, or are baskets. The second Where keeps a basket only when
        /// it was created in the window and its status is listed, so baskets count only if Basket
        /// is among _orderStatuses. ToList runs the grouped query, and the projection to counts
        /// then runs in memory.
        /// </summary>
        public IEnumerable<ProductCatalogGroupCount> Execute(ISession session)
        {
            // An empty allowed store list would produce an empty IN clause.
            return
                session.Query<PurchaseOrder>()
                    .Where(x => _allowedStoreIds.Contains(x.ProductCatalogGroup.ProductCatalogGroupId) &&
                                    ((x.CompletedDate > _completedAfter && x.CompletedDate < _completedBefore && _orderStatuses.Contains(x.OrderStatus) &&
                                        !x.ProductCatalogGroup.Deleted) ||
                                    (x.OrderStatus.OrderStatusId == (int)PurchaseOrder.StatusCode.Basket &&
                                     !x.ProductCatalogGroup.Deleted && _allowedStoreIds.Contains(
                                         x.ProductCatalogGroup.ProductCatalogGroupId))))
                    .Where(x => x.OrderStatus.OrderStatusId != (int)PurchaseOrder.StatusCode.Basket || (x.CreatedDate > _completedAfter && x.CreatedDate < _completedBefore && _orderStatuses.Contains(x.OrderStatus)))
                    .GroupBy(x => x.ProductCatalogGroup).ToList()
                    .Select(x => new ProductCatalogGroupCount
                                     {
                                         ProductCatalogGroupId = x.Key.ProductCatalogGroupId,
                                         ProductCatalogGroupName = x.Key.Name,
                                         OrderCount = x.Count()
                                     });
        }

        #endregion
    }

    /// <summary>
    /// Each store with matching orders gets one row, and a store with none gets no row at all
    /// rather than a zero count.
    /// </summary>
    public class ProductCatalogGroupCount
    {
        public string ProductCatalogGroupName { get; set; }
        public int ProductCatalogGroupId { get; set; }

        /// <summary>
        /// Number of orders in the store's group, counted after ToList has loaded the groups.
        /// </summary>
        public int OrderCount { get; set; }

    }
}
