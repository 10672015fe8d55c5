/*
 * Ranks products in open carts in two round trips. The first query picks labels from orders with
 * no CompletedDate that were created inside the range and billed in the currency. The second query
 * returns counts and values per creation day for those labels only. The label array links the two
 * queries, so both must build labels with the same CASE expression.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.BelvoTra.Reporting.Entities;
using NHibernate.Transform;
using ZenvaLix.BelvoTra.Reporting.Interfaces;

namespace ZenvaLix.BelvoTra.Reporting.Queries.ShoppingCart
{
	/// <summary>
	/// Lists the ten SKUs found in the most open carts in the range and currency, then breaks
	/// them down by creation day.
	/// </summary>
	public class MostPopularProductsInCartQuery: ICannedQuery<DateAggregate>
	{
		private readonly IHasDateFilters _dateRange;

		public MostPopularProductsInCartQuery(IHasDateFilters dateRange)
		{
			_dateRange = dateRange;
		}
		
		public IEnumerable<DateAggregate> Execute(ISession session)
		{
			// Ranking uses the number of distinct orders that hold the label, not quantity or
			// value, so a cart with three TEE(RED) lines counts once. SetMaxResults(10) applies in
			// the database.
			var mostPopularSkus = session.CreateQuery(
				@"SELECT 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END As Narrative
FROM OrderLine l
WHERE l.PurchaseOrder.CompletedDate IS NULL AND l.PurchaseOrder.CreatedDate BETWEEN :StartDate AND :EndDate AND l.PurchaseOrder.BillingCurrency.ISOCode = :Currency
GROUP BY 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END
ORDER BY COUNT(DISTINCT l.PurchaseOrder.OrderId) DESC")
				.SetParameter("StartDate", _dateRange.StartDate)
				.SetParameter("EndDate", _dateRange.EndDate)
				.SetParameter("Currency", _dateRange.Currency)
				.SetResultTransformer(Transformers.AliasToBean<DateAggregate>())
				.SetMaxResults(10)
				.Enumerable<DateAggregate>();

			// ToArray runs the first query and fixes the list that SetParameterList binds.
			var skus = mostPopularSkus.Select(s => s.Narrative).ToArray();

			// When no label is found, this returns an empty list and skips the second query.
			if (!skus.Any()) return new List<DateAggregate>();

			// COUNT DISTINCT counts carts per label and day. Value sums line totals, so two lines
			// in one cart add both of their totals.
			var result = session.CreateQuery(
				@"SELECT 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END As Narrative
, CAST(l.PurchaseOrder.CreatedDate AS date) as Date, COUNT(DISTINCT l.PurchaseOrder.OrderId) AS Count, SUM(l.Total) AS Value
FROM OrderLine l
WHERE
    l.PurchaseOrder.CompletedDate IS NULL AND l.PurchaseOrder.CreatedDate BETWEEN :StartDate AND :EndDate AND l.PurchaseOrder.BillingCurrency.ISOCode = :Currency
    AND CASE
	    WHEN l.VariantSku IS NULL THEN l.Sku
	    ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
    END IN (:Skus)
GROUP BY 
CASE
	WHEN l.VariantSku IS NULL THEN l.Sku
	ELSE l.Sku + '(' + ISNULL(l.VariantSku, '') + ')'
END, CAST(l.PurchaseOrder.CreatedDate AS date)"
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
