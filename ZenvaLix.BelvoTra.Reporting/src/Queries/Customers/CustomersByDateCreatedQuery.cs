/*
 * Lists customers by billing email, one row per lower-cased address, drawn from completed orders
 * in the given currency whose creation time falls inside the inclusive range. Each row carries the
 * address's earliest order day, its order count and summed order total, newest first.
 */
using System.Collections.Generic;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using NHibernate.Transform;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.Customers
{
	public class CustomersByDateCreatedQuery : ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public CustomersByDateCreatedQuery(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}

		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			var orders = session.CreateQuery(
				@"SELECT LOWER(a.EmailAddress) as Narrative, MIN(CAST(o.CreatedDate AS date)) as Date, count(o.OrderId) as Count, sum(o.OrderTotal) as Value
					        FROM PurchaseOrder o LEFT JOIN o.BillingAddress a
					        WHERE o.CompletedDate IS NOT NULL AND o.CreatedDate BETWEEN :StartDate AND :EndDate AND o.BillingCurrency.ISOCode = :Currency
					        GROUP BY LOWER(a.EmailAddress)
					        ORDER BY MIN(CAST(o.CreatedDate AS date)) DESC"
				)
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();
			return orders;
		}
	}
}
