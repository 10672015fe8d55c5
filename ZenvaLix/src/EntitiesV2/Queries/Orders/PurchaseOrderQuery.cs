/*
 * Loads the purchase order for one basket id, together with its order lines, its order properties
 * and each line's order properties. Four HQL queries are queued as NHibernate futures on the same
 * session, and only the first one is returned. The other three fill collections on the same
 * PurchaseOrder instances when the batch runs on first enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    /// <summary>
    /// Performs a query for a purchase order given a basket id.
    /// Current batches the fetching of entities to avoid the 
    /// Select N+1 issue.
    /// </summary>
    public class PurchaseOrderQuery : ICannedQuery<PurchaseOrder>
    {
        private readonly Guid _basketId;

        public PurchaseOrderQuery(Guid basketId)
        {
            _basketId = basketId;
        }

        public IEnumerable<PurchaseOrder> Execute(ISession session)
        {
            var cacheable = true;
            var cacheRegion = Constants.Cache.Regions.TransactionFoundation;

            var purchaseOrder = session.CreateQuery(@"
                select po from PurchaseOrder po
                where po.BasketId = :basketId")
                .SetParameter("basketId", _basketId)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<PurchaseOrder>();

            // The result is not kept. Because this query runs in the same batch, it initializes
            // OrderLines on the order the session already tracks.
            session.CreateQuery(@"
                select po from PurchaseOrder po
                left outer join fetch po.OrderLines
                where po.BasketId = :basketId0")
                .SetParameter("basketId0", _basketId)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<PurchaseOrder>();

            session.CreateQuery(@"
                select po from PurchaseOrder po
                left outer join fetch po.OrderProperties
                where po.BasketId = :basketId1")
                .SetParameter("basketId1", _basketId)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<PurchaseOrder>();

            // The inner join means an order with no lines adds no rows here. Its OrderLines
            // collection is still filled by the earlier OrderLines query.
            session.CreateQuery(@"
                select po from PurchaseOrder po
                inner join fetch po.OrderLines ol
                left outer join fetch ol.OrderProperties
                where po.BasketId = :basketId2")
                .SetParameter("basketId2", _basketId)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<PurchaseOrder>();

            // Enumerating this future is what executes all four queries, so the caller has to do
            // it while the session is still open.
            return purchaseOrder;
        }
    }
}
