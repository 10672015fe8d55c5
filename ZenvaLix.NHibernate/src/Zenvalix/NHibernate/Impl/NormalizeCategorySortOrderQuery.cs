/*
 * Renumbers category SortOrder values from zero among siblings whenever any sibling set has
 * duplicates. Siblings are categories in the same catalog under the same parent. When rows change,
 * it clears cached catalog queries.
 */
using NHibernate;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class NormalizeCategorySortOrderQuery :
        NHibernateQueryBase<bool>
    {
        public override bool Execute()
        {
            var session = SessionProvider.GetSession();
            // GROUP BY and PARTITION BY treat a null parentCategoryId as one value, so the root
            // categories of each catalog form a single sibling set. Example: siblings at 3, 5, 5,
            // 8 become 0, 1, 2, 3.
            IQuery query = session.CreateSQLQuery(@"
                SELECT productCatalogId,
                       parentCategoryId,
                       COUNT(*) AS RowsCount,
                       COUNT(DISTINCT SortOrder) AS DistinctSortOrdersCount
                FROM dbo.Zenvalix_Category
                GROUP BY productCatalogId,
                         parentCategoryId
                HAVING COUNT(*) > COUNT(DISTINCT SortOrder);

				IF @@ROWCOUNT > 0
				BEGIN
					WITH numberedCategories AS
					( 
					   SELECT categoryId, ROW_NUMBER() OVER (PARTITION BY productCatalogId, parentCategoryId ORDER BY SortOrder) AS rowNumber
					   FROM Zenvalix_Category
					)
					UPDATE Zenvalix_Category
					SET SortOrder = numberedCategories.rowNumber -1
					FROM numberedCategories
					WHERE Zenvalix_Category.CategoryId = numberedCategories.categoryId;
				END;");

            var updatedRows = query.ExecuteUpdate();

            // Only when the renumbering reported affected rows are the cached queries in the
            // CatalogFoundation region dropped, so readers see the new order.
            if (updatedRows > 0)
                EvictCacheForCategory(session);

            return updatedRows > 0;
        }

        private void EvictCacheForCategory(ISession session)
        {
            session.Evict(typeof(Category));
            string region = Constants.Cache.Regions.CatalogFoundation;
            session.SessionFactory.EvictQueries(region);
        }
    }
}
