/*
 * Loads numbered purchase orders in the allowed stores whose CompletedDate is after local midnight
 * today, and runs the query at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;


namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class OrdersCompletedTodayQuery : ICannedQuery<PurchaseOrder>
    {
        private IList<int> _allowedStoreIds;

        public OrdersCompletedTodayQuery(IList<int> allowedStoreIds)
        {
            _allowedStoreIds = allowedStoreIds;
        }

        #region ICannedQuery Members

        public IEnumerable<PurchaseOrder> Execute(ISession session)
        {
            // An empty list is replaced by one holding -1, so the IN list is never empty, and the
            // field keeps that replacement for later calls. A null list throws here.
            if (!_allowedStoreIds.Any()) _allowedStoreIds = new List<int>{-1};

            return session.CreateQuery(@"
					SELECT 
						order
					FROM
						PurchaseOrder order
					WHERE
						order.ProductCatalogGroup.ProductCatalogGroupId in (:allowdStoreIds) AND
						order.OrderNumber IS NOT null AND
						order.CompletedDate > :today
				")
                    .SetParameter("today", DateTime.Today)
                    .SetParameterList("allowdStoreIds", _allowedStoreIds)
                    .Future<PurchaseOrder>().ToList();
        }

        #endregion
    }
}
