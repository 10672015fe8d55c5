/*
 * Renumbers product positions from zero within each category whenever a category has two products
 * sharing a SortOrder. After a change, it clears cached catalog queries.
 */
using NHibernate;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class NormalizeCategoryProductSortOrderQuery : NHibernateQueryBase<bool>
    {
        public override bool Execute()
        {
            var session = SessionProvider.GetSession();
            // Rows are grouped by CategoryId. ProductId breaks ties between equal SortOrders, so
            // repeated runs give the same order, and rows are matched on the CategoryId and
            // ProductId pair. Example: products 9, 7, 3 with SortOrders 1, 1, 4 become 7→0, 9→1,
            // 3→2.
            IQuery query = session.CreateSQLQuery(@"
SELECT CategoryId,
       COUNT(*) AS RowsCount,
       COUNT(DISTINCT SortOrder) AS DistinctSortOrdersCount
FROM dbo.Zenvalix_CategoryProductRelation
GROUP BY CategoryId
HAVING COUNT(*) > COUNT(DISTINCT SortOrder);

IF @@ROWCOUNT > 0
    BEGIN
        WITH numberedCategories AS
                 (
                     SELECT ProductId, CategoryId, ROW_NUMBER() OVER (PARTITION BY CategoryId ORDER BY SortOrder, ProductId) AS rowNumber
                     FROM Zenvalix_CategoryProductRelation
                 )
        UPDATE Zenvalix_CategoryProductRelation
        SET SortOrder = numberedCategories.rowNumber -1
        FROM numberedCategories
        WHERE Zenvalix_CategoryProductRelation.CategoryId = numberedCategories.categoryId 
          AND Zenvalix_CategoryProductRelation.ProductId = numberedCategories.ProductId;
    END;");

            var updatedRows = query.ExecuteUpdate();
            // Cached query results in the CatalogFoundation region would otherwise still hold the
            // pre-normalization SortOrder values.
            if (updatedRows > 0)
            {
                EvictCache(session);
            }
            return updatedRows > 0;
        }

        private void EvictCache(ISession session)
        {
            session.Evict(typeof(CategoryProductRelation));
            var region = Constants.Cache.Regions.CatalogFoundation;
            session.SessionFactory.EvictQueries(region);
        }
    }
}
