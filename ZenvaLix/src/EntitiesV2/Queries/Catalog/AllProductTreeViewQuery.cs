/*
 * Builds tree nodes for products placed in categories, one row per CategoryProductRelation, with
 * the category id as ParentId.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllProductTreeViewQuery : ICannedQuery<ProductTreeView>
	{
		public IEnumerable<ProductTreeView> Execute(ISession session)
		{
			// The inner join means a product in two categories yields two rows with different
			// ParentId values, and a product in no category yields none. HasChildren is true when
			// any product names this one as its ParentProductId.
			var query = @"SELECT 
						product.Name		AS Name,
						product.ProductId   AS ProductId,
						relation.Category.CategoryId AS ParentId,
						product.Guid       AS Guid,
							case
								WHEN exists(From Product where ParentProductId = product.ProductId) 
								THEN True
							else False
							end AS HasChildren
						FROM CategoryProductRelation relation JOIN relation.Product product";
			
			IQuery sqlQuery = session.CreateQuery(query);
			sqlQuery.SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductTreeView))).SetCacheRegion(Constants.Cache.Regions.CatalogFoundation);

			return sqlQuery.List<ProductTreeView>();
		}
	}
}
