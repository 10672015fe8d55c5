/*
 * Repairs duplicate catalog sort orders with one SQL batch. When rows changed, it evicts the
 * CatalogFoundation query cache region, and it returns whether anything was renumbered.
 */
using NHibernate;
using ZenvaLix.EntitiesV2;
using ZenvaLix.NHibernate;

namespace ZenvaLix.NHibernate.Impl
{
    public class NormalizeCatalogSortOrderQuery : NHibernateQueryBase<bool>
    {
        public override bool Execute() 
        { 
            // The SELECT only detects groups with duplicate SortOrder values. If any exist, every
            // catalog in every group is renumbered from 0 by its current SortOrder, for example 5,
            // 5, 9 become 0, 1, 2, with ties put in arbitrary order.
            var rowsAffected = this.SessionProvider.GetSession().CreateSQLQuery(@"
                SELECT ProductCatalogGroupId,
				count(*) AS CountRows,
                count(DISTINCT SortOrder) AS CountSortOrders
                FROM dbo.zenvaLix_ProductCatalog
                GROUP BY ProductCatalogGroupId         
                HAVING count(*) > count(DISTINCT SortOrder);

                IF @@ROWCOUNT > 0 
				BEGIN
					WITH numberedCatalogs AS
					( 
					   SELECT productCatalogId, ROW_NUMBER() OVER (PARTITION BY productCatalogGroupId ORDER BY SortOrder) AS rowNumber
					   FROM zenvaLix_ProductCatalog
					)
					UPDATE zenvaLix_ProductCatalog
					SET SortOrder = numberedCatalogs.rowNumber -1
					FROM numberedCatalogs
					WHERE zenvaLix_ProductCatalog.productCatalogId = numberedCatalogs.productCatalogId;
				END")
                .ExecuteUpdate();

            if (rowsAffected > 0)
            {
                this.SessionProvider.GetSession().Evict(typeof(ProductCatalog));
                string cacheRegionName = Constants.Cache.Regions.CatalogFoundation;
                // Without this eviction, cached catalog listings would keep serving the old
                // SortOrder values.
                this.SessionProvider.GetSession().SessionFactory.EvictQueries(cacheRegionName);                
            }

            return rowsAffected > 0;
        }
    }
}
