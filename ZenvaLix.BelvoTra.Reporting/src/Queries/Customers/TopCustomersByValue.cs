/*
 * Ranks lower-cased billing email addresses by the summed total of their completed orders in the
 * currency, counting only orders whose completion time falls inside the inclusive range, and
 * returns the top twenty.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.Customers
{
	public class TopCustomersByValue : ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public TopCustomersByValue(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}

		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// The inner JOIN and the a IS NOT NULL test drop orders with no billing address. Date
			// is not selected, so AliasToBean leaves it at its default value.
			var orders = session.CreateQuery(@"SELECT LOWER(a.EmailAddress) AS Narrative, count(DISTINCT o.OrderId) as Count, sum(o.OrderTotal) as Value
			                           FROM PurchaseOrder o JOIN o.BillingAddress a
			                           WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND a IS NOT NULL AND o.BillingCurrency.ISOCode = :Currency
			                           GROUP BY LOWER(a.EmailAddress)
			                           ORDER BY sum(o.OrderTotal) DESC")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();

			// Take(20) limits only what the caller reads, because the query itself has no row
			// limit.
			return orders.Take(20);
		}
	}
}
