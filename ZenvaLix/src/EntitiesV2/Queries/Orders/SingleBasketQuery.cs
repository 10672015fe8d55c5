/*
 * Narrows the order aggregate query to the purchase order with a given basket id. It appends a
 * where clause on the alias po, binds the id, and turns query caching off.
 */
using System;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class SingleBasketQuery : OrderAggregateQuery
    {
        private readonly Guid _basketId;

        public SingleBasketQuery(Guid basketId)
        {
            _basketId = basketId;
        }

        protected override IQuery GetQuery(ISession session, string query)
        {
            // Appending a where clause assumes the incoming HQL names the order po and has no
            // where clause of its own.
            query += @" where po.BasketId = :basketId";
            return
                session.CreateQuery(query)
                    .SetParameter("basketId", _basketId)
                    .SetCacheable(false)
                    .SetCacheRegion(Constants.Cache.Regions.TransactionFoundation);
        }
    }
}
