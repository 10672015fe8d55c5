/*
 * Narrows the order aggregate query to one purchase order by OrderId, binding the id and turning
 * query caching off.
 */
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class SingleOrderQuery : OrderAggregateQuery
    {
        private readonly int _orderId;

        public SingleOrderQuery(int orderId)
        {
            _orderId = orderId;
        }

        protected override IQuery GetQuery(ISession session, string query)
        {
            // The clause is appended to the base HQL, so the order must use the alias po there,
            // and that text must end without a where clause.
            query += @" where po.OrderId = :orderId";
            return
                session.CreateQuery(query)
                    .SetParameter("orderId", _orderId)
                    .SetCacheable(false)
                    .SetCacheRegion(Constants.Cache.Regions.TransactionFoundation);
        }
    }
}
