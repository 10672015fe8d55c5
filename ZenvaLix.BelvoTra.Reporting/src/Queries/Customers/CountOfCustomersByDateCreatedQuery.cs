/*
 * Counts customers by the day of their first completed order. The HQL query takes completed
 * purchase orders in the date range and currency and makes one row per lowercased billing email,
 * holding the earliest completed day, the distinct order count and the order total sum.
 * groupDataByDay then regroups those rows in memory by that day.
 */
namespace ZenvaLix.BelvoTra.Reporting.Queries.Customers
{
    using Entities;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.EntitiesV2.Queries;
    using ZenvaLix.BelvoTra.Reporting.Interfaces;
    using NHibernate;
    using NHibernate.Transform;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    public class CountOfCustomersByDateCreatedQuery : ICannedQuery<DateAggregate>
    {
        private readonly IHasDateFilters _dateRange;

        public CountOfCustomersByDateCreatedQuery(IHasDateFilters dateRange)
        {
            _dateRange = dateRange;
        }

        public IEnumerable<DateAggregate> Execute(ISession session)
        {            
            var data = session.CreateQuery(
                       @"SELECT LOWER(a.EmailAddress) AS Narrative, MIN(CAST(o.CompletedDate AS date)) AS Date, count(DISTINCT o.OrderId) as Count, sum(o.OrderTotal) as Value
			                           FROM PurchaseOrder o JOIN o.BillingAddress a
			                           WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND a IS NOT NULL AND o.BillingCurrency.ISOCode = :Currency
			                           GROUP BY LOWER(a.EmailAddress)
			                           ORDER BY count(o.OrderId) DESC")
                                       .SetParameter("StartDate", _dateRange.StartDate)
                                       .SetParameter("EndDate", _dateRange.EndDate)
                                       .SetParameter("Currency", _dateRange.Currency)
                                       .SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
                                       .Enumerable<DateAggregate>();

            // Two customers whose first order in range fell on the same day, one with 3 orders
            // totalling 50 and one with 1 order totalling 20, give one row with Count 2 and Value
            // 70.
            return groupDataByDay(data);
        }

        private IEnumerable<DateAggregate> groupDataByDay(IEnumerable<DateAggregate> data)
        {
            // Group by the day.
            return from d in data
                   group d by d.Date  into g
                   select new DateAggregate
                   {
                       // Count is the number of customer rows for the day, not orders, and
                       // Narrative is dropped.
                       Date = g.Key,
                       Count = g.Count(),
                       Value = g.Sum(e => e.Value),
                   };
        }
    }
}
