/*
 * Totals completed orders in the currency by calendar day of completion, giving each day its order
 * count and summed order total.
 */
using System.Collections.Generic;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using NHibernate.Transform;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.PurchaseOrders
{
	public class OrdersByDayQuery : ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public OrdersByDayQuery(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}

		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// BETWEEN is inclusive and CAST drops the time, so orders at 09:00 and 17:30 on one
			// day form a single row with Count 2. Days without orders produce no row, and a
			// midnight EndDate leaves out orders completed later that day.
			var orders = session.CreateQuery(
				@"SELECT CAST(o.CompletedDate AS date) as Date, count(o.OrderId) as Count, sum(o.OrderTotal) as Value
									FROM PurchaseOrder o 
									WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND o.BillingCurrency.ISOCode = :Currency
									GROUP BY CAST(o.CompletedDate AS date)")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();
			return orders;
		}
	}
}
