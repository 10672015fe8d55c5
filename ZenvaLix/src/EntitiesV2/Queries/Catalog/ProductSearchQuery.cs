/*
 * Searches products that belong to the given catalogs and catalog groups, with optional filters
 * for SKU, variant SKU, name, description and product definition. It runs two HQL queries: one for
 * products without a variant SKU, and one for variants, whose catalog membership is checked
 * through the parent product's category relations. Both queries are queued as NHibernate futures
 * that share a cache region. They run together when the combined result is first enumerated inside
 * Execute, and the rows are then merged, deduplicated and sorted.
 */
using NHibernate;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductSearchQuery : ICannedQuery<Product>
    {
        public IList<ProductCatalog> ProductCatalogs { get; set; }
        public IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ProductDefinition ProductDefinition { get; set; }

        /// <summary>
        /// Wraps a filter value in % so that LIKE matches it anywhere, e.g. "abc" becomes "%abc%".
        /// A null value stays null, so the matching ":x IS NULL" clause switches that filter off.
        /// An empty string becomes "%%", which still filters and matches any non-null column.
        /// </summary>
        private string FormatParameter(string input)
        {
            if (input == null)
                return null;

            return string.Format("%{0}%", input);
        }

        /// <summary>
        /// Joins ids into a comma-separated list, e.g. [3, 7] builds "3,7," and then drops the
        /// trailing comma to give "3,7". An empty list yields "-1" instead of an empty string.
        /// </summary>
        string FormatIds(IList<int> idsToFormat)
        {
            var formattedIds = new StringBuilder();
            foreach (var id in idsToFormat)
            {
                formattedIds.Append(id + ",");
            }
            if (formattedIds.Length > 0)
            {
                formattedIds.Remove(formattedIds.Length - 1, 1);
            }
            else
            {
                formattedIds = new StringBuilder("-1");
            }
            return formattedIds.ToString();
        }

        public IEnumerable<Product> Execute(ISession session)
        {
            // An empty catalog group or catalog list returns no products without querying, since an
            // empty IN list cannot be bound.
            if (!ProductCatalogGroups.Any() || !ProductCatalogs.Any())
            {
                return new List<Product>();
            }

            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;
            var cacheable = true;

            // Covers non-variant products only. Because of the ":variantSku IS NULL" test, this
            // query returns nothing once a variant SKU filter is set. The left joins combined with
            // "relation IS NULL" let products that have no category relation pass both catalog
            // filters.
            var query1 = session.CreateQuery(@"
				select distinct p from Product p
				inner join fetch p.ProductDescriptions d
				inner join fetch p.ProductDefinition pd
				left outer join fetch p.CategoryProductRelations relation
				left outer join fetch relation.Category category
				left outer join category.ProductCatalog productCatalog
				WHERE
					(p.VariantSku IS NULL AND :variantSku IS NULL)
				AND
				(
					productCatalog.ProductCatalogGroup in (:productCatalogGroups)
					OR relation IS NULL
				)
				AND
				(
					category.ProductCatalog in (:productCatalogs)
					OR relation IS NULL
				)
				AND
					(:productDefinition IS NULL OR pd = :productDefinition)
				AND
					(:sku IS NULL OR p.Sku LIKE :sku)
				AND
					(:name IS NULL OR p.Name LIKE :name OR d.DisplayName LIKE :name)
				AND
					(:description IS NULL OR d.ShortDescription LIKE :description OR d.LongDescription LIKE :description)
			")
                .SetParameterList("productCatalogGroups", ProductCatalogGroups)
                .SetParameterList("productCatalogs", ProductCatalogs)
                .SetParameter("productDefinition", ProductDefinition)
                .SetParameter("sku", FormatParameter(Sku))
                .SetParameter("variantSku", FormatParameter(VariantSku))
                .SetParameter("name", FormatParameter(Name))
                .SetParameter("description", FormatParameter(Description))
                .SetMaxResults(2000)
                .SetCacheRegion(cacheRegion)
                .SetCacheable(cacheable)
                .Future<Product>();

            // Covers variants, using the parent product's category relations rather than the
            // variant's own. The inner join on ParentProduct drops any variant without a parent.
            var query2 = session.CreateQuery(@"
				select distinct p from Product p
				inner join fetch p.ParentProduct parent
				inner join fetch p.ProductDefinition pd
				left outer join fetch p.ProductDescriptions d
				left outer join fetch parent.CategoryProductRelations relation
				left outer join fetch relation.Category category
				left outer join fetch category.ProductCatalog productCatalog
				WHERE
					(p.VariantSku IS NOT NULL)
				AND
					(
						productCatalog.ProductCatalogGroup in (:productCatalogGroups)
						OR
						relation IS NULL
					)
				AND
					(
						category.ProductCatalog in (:productCatalogs)
						OR
						relation IS NULL
					)
				AND
					(:productDefinition IS NULL OR pd = :productDefinition)
				AND
					(:sku IS NULL OR p.Sku LIKE :sku)
				AND
					(:variantSku IS NULL OR p.VariantSku LIKE :variantSku)
				AND
					(:name IS NULL OR p.Name LIKE :name OR d.DisplayName LIKE :name)
				AND
					(:description IS NULL OR d.ShortDescription LIKE :description OR d.LongDescription LIKE :description)
			")
                .SetParameterList("productCatalogGroups", ProductCatalogGroups)
                .SetParameterList("productCatalogs", ProductCatalogs)
                .SetParameter("sku", FormatParameter(Sku))
                .SetParameter("variantSku", FormatParameter(VariantSku))
                .SetParameter("productDefinition", ProductDefinition)
                .SetParameter("name", FormatParameter(Name))
                .SetParameter("description", FormatParameter(Description))
                .SetMaxResults(2000)
                .SetCacheRegion(cacheRegion)
                .SetCacheable(cacheable)
                .Future<Product>();

            // Each query is capped at 2000 rows, so up to 4000 products can arrive before
            // ProductComparer removes duplicates. Enumerating here triggers the batched execution
            // of both futures, and the results are ordered by Sku, then VariantSku.
            var resultSet = query1.Concat(query2).Distinct(new ProductComparer()).OrderBy(p => p.Sku).ThenBy(p => p.VariantSku).ToList();

            return resultSet;
        }
    }
}
