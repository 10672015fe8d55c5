/*
 * Breaks completed orders in the currency down by status name and completion day, with a count and
 * a summed total for each pair.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.PurchaseOrders
{
    public class OrdersByStatusQuery : ICannedQuery<DateAggregate>
    {
        private readonly IHasDateFilters _dateRange;

        public OrdersByStatusQuery(IHasDateFilters dateRange)
        {
            _dateRange = dateRange;
        }

        public IEnumerable<DateAggregate> Execute(ISession session)
        {
            // A day with orders in two statuses yields two rows with the same Date. Only orders
            // whose completion time is inside the inclusive range count. With no ORDER BY, rows
            // come back in no set order.
            var orders = session.CreateQuery(
				@"SELECT o.OrderStatus.Name AS Narrative, CAST(o.CompletedDate AS date) as Date, count(o.OrderId) as Count, sum(o.OrderTotal) as Value
					FROM PurchaseOrder o 
					WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND o.BillingCurrency.ISOCode = :Currency
					GROUP BY o.OrderStatus.Name, CAST(o.CompletedDate AS date)")
                .SetParameter("StartDate", _dateRange.StartDate)
                .SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
                .Enumerable<DateAggregate>();
            return orders;
        }
    }
}
