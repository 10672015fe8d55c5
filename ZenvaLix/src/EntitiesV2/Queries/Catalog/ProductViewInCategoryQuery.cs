/*
 * Returns ProductView rows for the products related to one category, ordered by the relation's
 * SortOrder, through a cacheable HQL query.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductViewInCategoryQuery : ICannedQuery<ProductView>
    {
        readonly int _categoryId;
        public ProductViewInCategoryQuery(int categoryId)
        {
            _categoryId = categoryId;
        }

        public IEnumerable<ProductView> Execute(ISession session)
        {
            bool cacheable = true;
            string cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            // The inner join yields one row per relation to the category. A product related twice
            // therefore appears twice, and an unknown category id gives an empty list.
            return session.CreateQuery(@"
				SELECT
					product.Name AS Name,
					product.ProductId AS ProductId,
					product.Sku AS Sku,
					product.VariantSku AS VariantSku
				FROM Product product
				INNER JOIN product.CategoryProductRelations r
				WHERE r.Category.CategoryId = :category
				ORDER BY r.SortOrder
			")
                .SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductView)))
                .SetParameter("category", _categoryId)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .List<ProductView>();
        }
    }
}
