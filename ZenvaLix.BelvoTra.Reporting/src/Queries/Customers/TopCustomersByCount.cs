/*
 * Ranks customers by how many distinct completed orders they placed in the date range and
 * currency, and returns at most the first 20.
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
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
     
    public class TopCustomersByCount : ICannedQuery<DateAggregate>
    {
        private readonly IHasDateFilters _dateRange;

        public TopCustomersByCount(IHasDateFilters dateRange)
        {
            _dateRange = dateRange;
        }

        public IEnumerable<DateAggregate> Execute(ISession session)
        {
            // BETWEEN includes both end dates. Grouping on the lowercased email counts addresses
            // that differ only in case as one customer. Value repeats the order count, and Date is
            // not selected, so it keeps its default.
            var data = session.CreateQuery(
                       @"SELECT LOWER(a.EmailAddress) AS Narrative, count(DISTINCT o.OrderId) as Count, count(DISTINCT o.OrderId) as Value
			                           FROM PurchaseOrder o JOIN o.BillingAddress a
			                           WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND a IS NOT NULL AND o.BillingCurrency.ISOCode = :Currency
			                           GROUP BY LOWER(a.EmailAddress)
			                           ORDER BY count(DISTINCT o.OrderId) DESC")
                                       .SetParameter("StartDate", _dateRange.StartDate)
                                       .SetParameter("EndDate", _dateRange.EndDate)
                                       .SetParameter("Currency", _dateRange.Currency)
                                       .SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
                                       .Enumerable<DateAggregate>();

            // Only return top 20, not all.
            return data.Take(20);
        }
    }
}
