/*
 * Reads every non-deleted category through one native SQL statement and maps each row into a
 * CategoryTreeView by matching column aliases to property names. The two cast-to-bit subqueries
 * set HasChildren when any non-deleted child exists and HasProducts when any product relation
 * exists. A tree can then show expand markers without loading children.
 */
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllCategoriesTreeViewQuery : ICannedQuery<CategoryTreeView>
	{
		/// <summary>
		/// Executes the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		public System.Collections.Generic.IEnumerable<CategoryTreeView> Execute(NHibernate.ISession session) {
            var query = @"select 
					category0_.ParentCategoryId AS ParentCategoryId,
					category0_.ProductCatalogId AS ProductCatalogId,
					category0_.Name as Name, 
					category0_.CategoryId as CategoryId, 
					category0_.Guid as Guid, 
					cast(
						case when exists (select category1_.CategoryId 
						from zenvaLix_Category category1_ 
						where 
							ParentCategoryId=category0_.CategoryId 
							and category1_.Deleted=0) then 1 else 0 end as bit) as HasChildren, 
					cast(case when exists (select categorypr2_.CategoryProductRelationId 
						from zenvaLix_CategoryProductRelation categorypr2_ where CategoryId=category0_.CategoryId) then 1 else 0 end as bit) as HasProducts,
					category0_.SortOrder as SortOrder
				from zenvaLix_Category category0_ 
				where category0_.Deleted=0
				order by category0_.ParentCategoryId, category0_.SortOrder";

            // Rows come back ordered by ParentCategoryId and then SortOrder, so siblings arrive
            // grouped and already sorted.
            return session.CreateSQLQuery(query).SetResultTransformer(Transformers.AliasToBean(typeof(CategoryTreeView))).List<CategoryTreeView>();
		}
	}
}
