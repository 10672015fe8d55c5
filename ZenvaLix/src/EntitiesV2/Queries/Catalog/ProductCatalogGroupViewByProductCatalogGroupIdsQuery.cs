/*
 * Looks up catalog group names by id and returns them as lightweight view objects rather than
 * entities. AliasToBeanResultTransformer copies the HQL aliases Name and ProductCatalogGroupId
 * onto settable properties of the same names on ProductCatalogGroupView. Renaming either side
 * breaks that mapping.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductCatalogGroupViewByProductCatalogGroupIdsQuery : ICannedQuery<ProductCatalogGroupView>
    {
        private readonly IList<int> _productCatalogGroupIds;

        public ProductCatalogGroupViewByProductCatalogGroupIdsQuery(IList<int> productCatalogGroupIds)
        {
            _productCatalogGroupIds = productCatalogGroupIds;
        }

        public IEnumerable<ProductCatalogGroupView> Execute(ISession session)
        {
            // Null and empty lists both return an empty list before any query is built, so no
            // empty in clause is sent.
            if (_productCatalogGroupIds == null)
            {
                return new List<ProductCatalogGroupView>();
            }
            if (!_productCatalogGroupIds.Any())
            {
                return new List<ProductCatalogGroupView>();
            }

            // Runs at once via List rather than as a future; ids with no group are simply absent
            // from the result.
            return session.CreateQuery(@"
				SELECT
					productCatalogGroup.Name AS Name,
					productCatalogGroup.ProductCatalogGroupId AS ProductCatalogGroupId
				FROM ProductCatalogGroup productCatalogGroup
				WHERE productCatalogGroup.ProductCatalogGroupId in (:ids)")
                .SetParameterList("ids", _productCatalogGroupIds)
                .SetResultTransformer(
                    new AliasToBeanResultTransformer(typeof(ProductCatalogGroupView)))
                    .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                .List<ProductCatalogGroupView>();
        }
    }
}
