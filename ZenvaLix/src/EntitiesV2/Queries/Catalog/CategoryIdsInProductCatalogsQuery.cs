/*
 * Returns a CategoryId and ProductCatalogId pair for each category that belongs to any of the
 * given catalogs; all other CategoryTreeView properties keep their defaults.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	/// <summary>
	/// Retrieves the ids of all Categories in a ProductCatalog
	/// </summary>
	public class CategoryIdsInProductCatalogsQuery : ICannedQuery<CategoryTreeView>
	{
		private readonly IList<ProductCatalog> _productCatalogs;

		public CategoryIdsInProductCatalogsQuery(IList<ProductCatalog> productCatalogs)
		{
			_productCatalogs = productCatalogs;
		}

		public IEnumerable<CategoryTreeView> Execute(ISession session)
		{
			// A null catalog list makes Select throw. An empty list is replaced by the single id
			// -1 so the IN list is never empty; the query then returns only categories whose
			// catalog id is -1.
			var ids = _productCatalogs.Select(x => x.ProductCatalogId).ToList();
			if (!ids.Any())
			{
				ids = new List<int> { -1 };
			}

			var query = session.CreateQuery(@"
				SELECT
					category.CategoryId AS CategoryId,
					category.ProductCatalog.ProductCatalogId as ProductCatalogId
				FROM 
					Category category
				WHERE
					category.ProductCatalog.ProductCatalogId in (:CatalogIds)
			")
				.SetParameterList("CatalogIds", ids)
				.SetResultTransformer(new AliasToBeanResultTransformer(typeof(CategoryTreeView)))
				.Future<CategoryTreeView>();

			return query.ToList();
		}
	}
}
