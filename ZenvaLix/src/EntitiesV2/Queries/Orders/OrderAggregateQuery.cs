/*
 * Loads purchase orders together with their billing address, properties, discounts, payments,
 * status, status audits, lines and shipments. Subclasses supply GetQuery, which takes each base
 * HQL string, adds its own where clause and parameters, and returns the IQuery. Execute registers
 * thirteen futures, each fetch-joining one association onto the same selected orders. Because they
 * share the session, the fetched data lands on the same order instances, which avoids one huge
 * joined result.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
    public abstract class OrderAggregateQuery : ICannedQuery<PurchaseOrder>
    {
        /// <summary>
        /// The HQL passed in ends with a from or join clause and uses the order alias po, so the
        /// appended text must begin with a where clause on po.
        /// </summary>
        protected abstract IQuery GetQuery(ISession session, string query);

        #region ICannedQuery<PurchaseOrder> Members

        public IEnumerable<PurchaseOrder> Execute(ISession session)
        {
            // This is the plain query with no joins, so each order appears once; it is the only
            // list returned.
            var result = GetQuery(session, @"
				select po from PurchaseOrder po")
                .Future<PurchaseOrder>();

            // The futures from here on are never read. Enumerating result executes all pending
            // futures in one batch and fills these associations; removing one leaves that
            // association to lazy loading.
            var billing = GetQuery(session, @"
				select po from PurchaseOrder po
				left join fetch po.BillingAddress")
                .Future<PurchaseOrder>();

            var props = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderProperties")
                .Future<PurchaseOrder>();

            var discounts = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.Discounts")
                .Future<PurchaseOrder>();

            var payments = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.Payments")
                .Future<PurchaseOrder>();

            var orderStatus = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderStatus")
                .Future<PurchaseOrder>();

            var orderStatusAudit = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderStatusAudits osa")
                .Future<PurchaseOrder>();

            var lines = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderLines")
                .Future<PurchaseOrder>();

            var linesAndProps = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderLines ol
				left outer join fetch ol.OrderProperties")
                .Future<PurchaseOrder>();

            var linesAndDiscounts = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.OrderLines ol
				left outer join fetch ol.Discounts")
                .Future<PurchaseOrder>();

            var shipment = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.Shipments")
                .Future<PurchaseOrder>();

            var shipmentOrderLines = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.Shipments s
				left outer join fetch s.OrderLines")
                .Future<PurchaseOrder>();

            var shipmentDiscounts = GetQuery(session, @"
                select po from PurchaseOrder po
                left outer join fetch po.Shipments s
				left outer join fetch s.Discounts")
                .Future<PurchaseOrder>();

            // ToList triggers the whole batch of thirteen queries.
            return result.ToList();
        }

        #endregion
    }

}
