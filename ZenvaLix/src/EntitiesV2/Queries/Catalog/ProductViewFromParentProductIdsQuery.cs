/*
 * Returns ProductView rows for every child product of the given parent ids. Each row carries
 * ParentProductId, so callers can group variants under their parents. The query is cacheable in
 * the catalog cache region.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductViewFromParentProductIdsQuery : ICannedQuery<ProductView>
    {
        private readonly IList<int> _parentProductIds;

        public ProductViewFromParentProductIdsQuery(IList<int> parentProductIds)
        {
            _parentProductIds = parentProductIds;
        }

        public IEnumerable<ProductView> Execute(ISession session)
        {
            // Skips the database for an empty list, since "in (:ProductIds)" cannot be expanded
            // from no values.
            if (!_parentProductIds.Any()) return new List<ProductView>();
            // Example: ids [5, 9] return every product whose parent is 5 or 9. Products 5 and 9
            // themselves appear only if their own parent is also in the list.
            var hql = @"
				SELECT
					product.Name AS Name,
					product.ProductId AS ProductId,
					product.Sku AS Sku,
					product.VariantSku AS VariantSku,
					product.ParentProduct.ProductId AS ParentProductId
				FROM Product product
				WHERE product.ParentProduct.ProductId in (:ProductIds)";

            return session.CreateQuery(hql)
                          .SetParameterList("ProductIds", _parentProductIds)
                          .SetResultTransformer(
                            new AliasToBeanResultTransformer(typeof(ProductView)))
                          .SetCacheable(true)
                          .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                          .List<ProductView>();
        }
    }
}
