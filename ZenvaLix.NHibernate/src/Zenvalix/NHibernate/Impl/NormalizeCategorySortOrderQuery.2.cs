/*
 * Repairs duplicate category sort orders among siblings under the same catalog and parent. When
 * rows changed, it evicts the CatalogFoundation query cache region, and it reports whether any
 * did.
 */
using NHibernate;
using ZenvaLix.EntitiesV2;
using ZenvaLix.NHibernate;

namespace ZenvaLix.NHibernate.Impl
{
    public class NormalizeCategorySortOrderQuery : NHibernateQueryBase<bool>
    {
        public override bool Execute()
        {
            // Siblings are grouped by catalog and parent. Once any group has a duplicate, all
            // categories are renumbered from 0 in SortOrder order, so 2, 2, 3 under one parent
            // become 0, 1, 2.
            var rowsAffected = this.SessionProvider.GetSession().CreateSQLQuery(@"
                SELECT productCatalogId,
                       parentCategoryId,
                       COUNT(*) AS RowsCount,
                       COUNT(DISTINCT SortOrder) AS DistinctSortOrdersCount
                FROM dbo.ZenvaLix_Category
                GROUP BY productCatalogId,
                         parentCategoryId
                HAVING COUNT(*) > COUNT(DISTINCT SortOrder);

				IF @@ROWCOUNT > 0
				BEGIN
					WITH numberedCategories AS
					( 
					   SELECT categoryId, ROW_NUMBER() OVER (PARTITION BY productCatalogId, parentCategoryId ORDER BY SortOrder) AS rowNumber
					   FROM zenvaLix_Category
					)
					UPDATE zenvaLix_Category
					SET SortOrder = numberedCategories.rowNumber -1
					FROM numberedCategories
					WHERE zenvaLix_Category.CategoryId = numberedCategories.categoryId;
				END;")
                .ExecuteUpdate();

            if (rowsAffected > 0)
            {
                this.SessionProvider.GetSession().Evict(typeof(Category));
                string cacheRegionName = Constants.Cache.Regions.CatalogFoundation;
                // Evicting the region makes cached category pages get rebuilt from the new
                // SortOrder values.
                this.SessionProvider.GetSession().SessionFactory.EvictQueries(cacheRegionName);
            }

            return rowsAffected > 0;
        }
    }
}
