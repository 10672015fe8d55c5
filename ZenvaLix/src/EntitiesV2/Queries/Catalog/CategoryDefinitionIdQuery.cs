/*
 * Maps every category to the id of its definition, giving a category-to-definition lookup without
 * loading full Category entities.
 */
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	/// <summary>
	/// This is filled by AliasToBean, so its property names must match the query aliases CategoryId
	/// and CategoryDefinitionId.
	/// </summary>
	public class CategoryToCategoryDefinitionMap
	{
		public int CategoryId { get; set; }
		public int CategoryDefinitionId { get; set; }
	}

	public class CategoryDefinitionIdQuery : ICannedQuery<CategoryToCategoryDefinitionMap>
	{
		public System.Collections.Generic.IEnumerable<CategoryToCategoryDefinitionMap> Execute(NHibernate.ISession session)
		{
			const string query = @"
				select
					c.Definition.DefinitionId AS CategoryDefinitionId,
					c.CategoryId AS CategoryId
				from Category c";

			NHibernate.IQuery sqlQuery = session.CreateQuery(query);
			// Deleted categories are not filtered out here, unlike in the tree-view queries.
			sqlQuery.SetResultTransformer(new AliasToBeanResultTransformer(typeof(CategoryToCategoryDefinitionMap))).SetCacheRegion(Constants.Cache.Regions.CatalogFoundation);

			return sqlQuery.List<CategoryToCategoryDefinitionMap>();
		}
	}
}
