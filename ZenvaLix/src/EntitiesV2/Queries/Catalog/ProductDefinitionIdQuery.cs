/*
 * Maps every product id to its definition id through one projection over all products, with no
 * filter.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{

    /// <summary>
    /// Filled by AliasToBeanResultTransformer, so its property names must match the HQL aliases
    /// exactly.
    /// </summary>
    public class ProductIdToProductDefinitionIdMap
    {
        public int ProductId { get; set; }
        public int ProductDefinitionId { get; set; }
    }

    public class ProductDefinitionIdQuery : ICannedQuery<ProductIdToProductDefinitionIdMap>
    {
        public IEnumerable<ProductIdToProductDefinitionIdMap> Execute(ISession session)
        {
            // Reads the definition key through the association path, one row per product.
            string query = @"
				select
					p.ProductDefinition.ProductDefinitionId AS ProductDefinitionId,
					p.ProductId AS ProductId
				from Product p";
            IQuery result = session.CreateQuery(query);

            // The transformer creates one map object per result row and fills it by alias name.
            result.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductIdToProductDefinitionIdMap)))
                .SetCacheRegion(Constants.Cache.Regions.CatalogFoundation);
            
            return result.List<ProductIdToProductDefinitionIdMap>();
        }
    }
}
