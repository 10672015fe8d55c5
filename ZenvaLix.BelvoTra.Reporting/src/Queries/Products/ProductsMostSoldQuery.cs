/*
 * Reports product sales per day in two round trips on the same session. The first query picks the
 * leading labels, ToArray copies them into an array, and the second query limits its per-day
 * totals to that array through an IN list. Both queries must build the label with the identical
 * CASE expression, or the IN test matches nothing.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using NHibernate.Transform;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.Products
{
	/// <summary>
	/// Finds the ten SKU labels with the highest summed line total among completed orders in the
	/// range and currency, then breaks them down by completion day.
	/// </summary>
	public class ProductsMostSoldQuery: ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public ProductsMostSoldQuery(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}
		
		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// The label is Sku alone when VariantSku is null, and otherwise Sku with the variant
			// in brackets, so Sku TEE with variant RED becomes TEE(RED). SetMaxResults(10) limits
			// the rows in the database rather than on the client.
			var mostPopularSkus = session.CreateQuery(
				@"SELECT 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END As Narrative
FROM OrderLine l
WHERE l.PurchaseOrder.CompletedDate IS NOT NULL AND l.PurchaseOrder.CompletedDate BETWEEN :StartDate AND :EndDate AND l.PurchaseOrder.BillingCurrency.ISOCode = :Currency
GROUP BY 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END
ORDER BY SUM(l.Total) DESC")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.SetMaxResults(10)
				.Enumerable<DateAggregate>();

			// ToArray runs the first query and gives SetParameterList a fixed collection to bind.
			var skus = mostPopularSkus.Select(s => s.Narrative).ToArray();

			// When no line matched, this returns an empty list instead of sending an empty IN
			// list.
			if (!skus.Any()) return new List<DateAggregate>();

			// COUNT here is not distinct, so it counts order lines: an order with two lines for
			// one label adds 2. Value sums line totals. There is no ORDER BY, so the database
			// decides the row order.
			var result = session.CreateQuery(
				@"SELECT 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END As Narrative
, CAST(l.PurchaseOrder.CompletedDate AS date) as Date, COUNT(l.PurchaseOrder.OrderId) AS Count, SUM(l.Total) AS Value
FROM OrderLine l
WHERE
    l.PurchaseOrder.CompletedDate IS NOT NULL AND l.PurchaseOrder.CompletedDate BETWEEN :StartDate AND :EndDate AND l.PurchaseOrder.BillingCurrency.ISOCode = :Currency
    AND CASE
	    WHEN l.VariantSku IS NULL THEN l.Sku
	    ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
    END IN (:Skus)
GROUP BY 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END, CAST(l.PurchaseOrder.CompletedDate AS date)"
			)
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetParameterList("Skus", skus)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.Enumerable<DateAggregate>();
			return result;
		}
	}
}
