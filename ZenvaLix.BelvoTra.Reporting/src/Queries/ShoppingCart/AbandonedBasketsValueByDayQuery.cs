/*
 * Totals orders that were never completed by the calendar day they were created. Each day gets a
 * count and a summed order total, limited to the range and currency.
 */
using System.Collections.Generic;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using NHibernate.Transform;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.ShoppingCart
{
	public class AbandonedBasketsValueByDayQuery : ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public AbandonedBasketsValueByDayQuery(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}

		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// The range applies to CreatedDate here, because these orders have no CompletedDate.
			// Value sums OrderTotal as it is stored on each open order, and days with no open
			// orders yield no row.
			var orders = session.CreateQuery(
				@"SELECT CAST(o.CreatedDate AS date) as Date, count(o.OrderId) as Count, sum(o.OrderTotal) as Value
									FROM PurchaseOrder o 
									WHERE o.CompletedDate IS NULL AND o.CreatedDate BETWEEN :StartDate AND :EndDate AND o.BillingCurrency.ISOCode = :Currency
									GROUP BY CAST(o.CreatedDate AS date)")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();
			return orders;
		}
	}
}
