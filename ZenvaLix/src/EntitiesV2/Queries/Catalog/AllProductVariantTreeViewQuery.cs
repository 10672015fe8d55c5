/*
 * Builds a tree node for every product, with ParentId taken from its parent product, so variants
 * sit under the product they belong to.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllProductVariantTreeViewQuery : ICannedQuery<ProductTreeView>
	{
		public IEnumerable<ProductTreeView> Execute(ISession session)
		{
			// This reads Product directly rather than through category relations, so each product
			// appears once. HasChildren is true when some product has this one as ParentProductId.
			var query = @"SELECT
						product.ParentProduct.ProductId As ParentId,
						product.Name		AS Name,
						product.ProductId   AS ProductId,
						product.Guid       AS Guid,
							case
								WHEN exists(From Product where ParentProductId = product.ProductId) 
								THEN True
							else False
							end AS HasChildren
						FROM Product product";

			IQuery sqlQuery = session.CreateQuery(query);
			sqlQuery.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductTreeView))).SetCacheRegion(Constants.Cache.Regions.CatalogFoundation);
			return sqlQuery.List<ProductTreeView>();
		}
	}
}
