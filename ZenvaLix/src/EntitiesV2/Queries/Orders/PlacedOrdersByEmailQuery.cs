/*
 * Narrows OrderAggregateQuery to orders billed to one email address whose status id differs from
 * OrderStatusBasket. It appends the same conditions and parameters to each of the base class's
 * thirteen queries.
 */
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public class PlacedOrdersByEmailQuery : OrderAggregateQuery
    {
        private readonly string _email;
        private const int OrderStatusBasket = 1;

        public PlacedOrdersByEmailQuery(string email)
        {
            _email = email;
        }

        protected override IQuery GetQuery(ISession session, string query)
        {
            query += @" where po.BillingAddress.EmailAddress = :emailAddress";
            query += @" and po.OrderStatus.OrderStatusId <> :orderStatusId";

            // Query caching is turned off for these queries, so every call reads from the
            // database.
            return session.CreateQuery(query)
                .SetParameter("emailAddress", _email)
                .SetParameter("orderStatusId", OrderStatusBasket)
                .SetCacheable(false)
                .SetCacheRegion(Constants.Cache.Regions.TransactionFoundation);
        }
    }
}
