/*
 * Fetches lightweight ProductView rows for a given set of product ids, adding the parent product's
 * name as FamilyName.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductViewByProductIdsQuery : ICannedQuery<ProductView>
    {
        private readonly IList<int> _productIds;

        public ProductViewByProductIdsQuery(IList<int> productIds)
        {
            _productIds = productIds;
        }

        public IEnumerable<ProductView> Execute(ISession session)
        {
            // An empty id list would produce an empty IN clause, so an empty result is returned
            // without touching the database. The list itself must not be null.
            if (!_productIds.Any()) return new List<ProductView>();
            // The left outer join keeps products without a parent, leaving FamilyName null for
            // them. Ids with no matching product simply produce no row, and no order is imposed.
            return session.CreateQuery(@"
				SELECT
					product.Name AS Name,
					family.Name AS FamilyName,
					product.ProductId AS ProductId,
					product.Sku AS Sku,
					product.VariantSku AS VariantSku
				FROM Product product
				LEFT OUTER JOIN product.ParentProduct family
				WHERE product.ProductId in (:ids)")
                .SetParameterList("ids", _productIds)
                .SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductView)))
                .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                .List<ProductView>();
        }
    }
}
