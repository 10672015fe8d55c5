/*
 * Reports the best-selling order lines for a caller-supplied set of product catalog groups,
 * mapping each grouped row onto ProductSalesSummary. The groups come in through the constructor,
 * and Execute runs one HQL query on the given session. Rows are grouped by SKU, variant SKU,
 * product name, group name and billing currency, so one SKU sold as 3 units in EUR and 2 in USD
 * gives two rows.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Transactions
{
    /// <summary>
    /// Returns at most ten rows, ordered by units sold then group name.
    /// </summary>
    public class ProductTop10Query : ICannedQuery<ProductSalesSummary>
    {
	    /// <summary>
	    /// Holds the caller's list by reference, so changes the caller makes to it before Execute
	    /// reach the query.
	    /// </summary>
	    private List<ProductCatalogGroup> ProductCatalogGroups { get; set; }

        /// <summary>
        /// No members add to this list, so an instance built this way always returns an empty
        /// result.
        /// </summary>
        public ProductTop10Query() : this(new List<ProductCatalogGroup>())
        {
        }

	    public ProductTop10Query(List<ProductCatalogGroup> productCatalogGroups)
	    {
		    ProductCatalogGroups = productCatalogGroups;
	    }

        public IEnumerable<ProductSalesSummary> Execute(ISession session)
        {
	        // An empty group list returns nothing, since an empty IN list is not valid SQL. A null
	        // list throws here.
	        if (!ProductCatalogGroups.Any())
	        {
		        return new List<ProductSalesSummary>();
	        }

            // Each SELECT alias must match a ProductSalesSummary property name, because the result
            // transformer sets properties by alias. Ties in units sold are ordered by group name,
            // and SetMaxResults keeps the first ten rows after that ordering.
            return session
                .CreateQuery(
                    @"
			SELECT
				p.Name as Name,
				ol.Sku as Sku,
				ol.VariantSku as VariantSku,
				ol.ProductName as ProductName,
				CAST(SUM(ol.Quantity), integer) as TotalSales,
				SUM(ol.Total) as TotalRevenue,
				po.BillingCurrency.ISOCode as Currency
			FROM
				PurchaseOrder as po
				inner join po.OrderLines as ol
				left join po.ProductCatalogGroup as p
			WHERE 
				(p in (:productCatalogGroups))
			AND
				(po.OrderStatus.OrderStatusId in (2, 3, 5, 6, 1000000))
			GROUP BY
				ol.Sku,
				ol.VariantSku,
				ol.ProductName,
				p.Name,
				po.BillingCurrency.ISOCode
			ORDER BY
				SUM(ol.Quantity) DESC,
				p.Name")
                .SetMaxResults(10)
                .SetParameterList("productCatalogGroups", ProductCatalogGroups)
                .SetResultTransformer(new AliasToBeanResultTransformer(typeof (ProductSalesSummary)))
                .List<ProductSalesSummary>();
        }
    }
}
