/*
 * Loads the name of each category whose id is in the given list, returning CategoryTreeView
 * objects with only Name and CategoryId set.
 */
using NHibernate;
using NHibernate.Transform;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class CategoryTreeViewByCategoryIdsQuery : ICannedQuery<CategoryTreeView>
	{
		private readonly IList<int> _categoryIds;

		public CategoryTreeViewByCategoryIdsQuery(IList<int> categoryIds)
		{
			_categoryIds = categoryIds;
		}

		public IEnumerable<CategoryTreeView> Execute(ISession session)
		{
			// A null or empty list returns an empty result without querying the database, which
			// also keeps the IN clause from being empty. Duplicate ids still match each category
			// only once.
			if (_categoryIds == null || _categoryIds.Count == 0) { return new List<CategoryTreeView>(); }

			var query = session.CreateQuery(@"
				SELECT
					category.Name AS Name,
					category.CategoryId AS CategoryId
				FROM Category category
				WHERE category.CategoryId in (:ids)
			")
				.SetParameterList("ids", _categoryIds)
				.SetResultTransformer(new AliasToBeanResultTransformer(typeof(CategoryTreeView)))
				.SetCacheRegion(Constants.Cache.Regions.CatalogFoundation)
				.Future<CategoryTreeView>();

			return query.ToList();
		}
	}
}
