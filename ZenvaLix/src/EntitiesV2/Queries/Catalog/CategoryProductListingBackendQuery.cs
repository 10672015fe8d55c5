/*
 * Holds a category from construction and, when Execute is called with a session, runs one HQL
 * query that reads products through their relation to that category and turns each row into a
 * ProductListItem by matching select aliases to property names.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;


namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    /// <summary>
    /// PriceAmount is always 0 from the backend listing query below.
    /// </summary>
    public class ProductListItem
    {
        /// <summary>
        /// Each property name matches a column alias in the listing query's select list, and the
        /// result transformer fills properties by that name, so renaming either side alone breaks
        /// the mapping.
        /// </summary>
        public int ProductId { get; set; }
        public string Sku { get; set; }
        public string Name { get; set; }
        public string ProductDefinitionDisplayName { get; set; }
        public decimal PriceAmount { get; set; }
        public System.Guid ProductGuid { get; set; }
    }

    /// <summary>
    /// Lists the top-level products in a category, leaving out variants, in relation SortOrder, for
    /// back-office listings.
    /// </summary>
    public class CategoryProductListingBackendQuery : ICannedQuery<ProductListItem>
    {
        private readonly Category _category;
        private readonly PriceGroup _priceGroup;

        public CategoryProductListingBackendQuery(Category category, PriceGroup priceGroup)
        {
            _category = category;
            _priceGroup = priceGroup;
        }

        public IEnumerable<ProductListItem> Execute(ISession session) 
        {
            // The query is marked cacheable in the CatalogFoundation region with the category as
            // its only parameter, and List materializes every matching row before returning.
            return session.
                CreateQuery(@"
							select 
								p.ProductId AS ProductId,
                                p.Guid AS ProductGuid,
								p.Sku AS Sku,
								p.Name AS Name,
								d.Name AS ProductDefinitionDisplayName,
								CAST(0 AS decimal)  AS PriceAmount
							from Product p
							inner join p.ProductDefinition d
							inner join p.CategoryProductRelations r
							where 
								r.Category = :category 
								and p.ParentProduct = null
							order by r.SortOrder").
                    SetParameter("category", _category).
                    SetCacheable(true).
                    SetCacheRegion("CatalogFoundation").
                    SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductListItem))).
                    List<ProductListItem>();
        }
    }
}
