/*
 * Ranks billing email addresses by the summed total of completed orders in the currency whose
 * completion time lies inside the inclusive range, and returns the first twenty.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.Products
{
	public class ProductsLowOnStock : ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public ProductsLowOnStock(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}

		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// Groups on the email as stored, with no LOWER, so case variants are merged only if
			// the database collation treats them as equal. The join drops orders with no billing
			// address.
			var orders = session.CreateQuery(@"SELECT a.EmailAddress AS Narrative, count(DISTINCT o.OrderId) as Count, sum(o.OrderTotal) as Value
			                   FROM PurchaseOrder o JOIN o.BillingAddress a
			                   WHERE o.CompletedDate IS NOT NULL AND o.CompletedDate BETWEEN :StartDate AND :EndDate AND a IS NOT NULL AND o.BillingCurrency.ISOCode = :Currency
			                   GROUP BY a.EmailAddress
			                   ORDER BY sum(o.OrderTotal) DESC")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();

			// Twenty is applied on the client after the database has ordered the rows by value.
			return orders.Take(20);
		}
	}
}
