/*
 * Loads the name and id of each catalog group in the given id list through an HQL projection into
 * ProductCatalogGroupView. An empty list returns an empty result without touching the session. A
 * null list throws at the Any check.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
    public class ProductCatalogGroupView
    {
        public string Name { get; set; }
        public int ProductCatalogGroupId { get; set; }
    }

    public class ProductCatalogGroupTargetCatalogGroupsQuery : ICannedQuery<ProductCatalogGroupView>
    {
        private readonly IList<int> _productCatalogGroupIds;

        public ProductCatalogGroupTargetCatalogGroupsQuery(IList<int> productProductCatalogGroupIds)
        {
            _productCatalogGroupIds = productProductCatalogGroupIds;
        }

        public IEnumerable<ProductCatalogGroupView> Execute(ISession session)
        {
            if (!_productCatalogGroupIds.Any())
            {
                return new List<ProductCatalogGroupView>();
            }

            var selectSql = @"
				SELECT
					productCatalogGroup.Name AS Name,
					productCatalogGroup.ProductCatalogGroupId AS ProductCatalogGroupId
				FROM ProductCatalogGroup productCatalogGroup
				WHERE productCatalogGroup.ProductCatalogGroupId in (:ids)";

            var query = session.CreateQuery(selectSql);

            // The select aliases must match the ProductCatalogGroupView property names for
            // AliasToBeanResultTransformer to fill them.
            query
                .SetParameterList("ids", _productCatalogGroupIds)
                .SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductCatalogGroupView)))
                .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
                .Future<ProductCatalogGroupView>();

            // List is what runs the query and returns the rows.
            return query.List<ProductCatalogGroupView>();
        }
    }
}
