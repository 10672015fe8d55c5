/*
 * Renumbers ProductCatalog SortOrder values to 0, 1, 2, … within each catalog group, but only when
 * some group has two catalogs sharing a SortOrder. When that happens, it then clears cached
 * catalog queries.
 */
using NHibernate;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class NormalizeCatalogSortOrderQuery :
        NHibernateQueryBase<bool>
    {
        public override bool Execute()
        {
            var session = SessionProvider.GetSession();
            // The SELECT finds groups that contain duplicate SortOrders. If any exist, every
            // catalog in every group is renumbered by its current SortOrder, and subtracting one
            // makes the numbering start at zero. Example: 0, 2, 2, 5 becomes 0, 1, 2, 3.
            IQuery query = session.CreateSQLQuery(@"
                SELECT ProductCatalogGroupId,
				count(*) AS CountRows,
                count(DISTINCT SortOrder) AS CountSortOrders
                FROM dbo.Zenvalix_ProductCatalog
                GROUP BY ProductCatalogGroupId         
                HAVING count(*) > count(DISTINCT SortOrder);

                IF @@ROWCOUNT > 0 
				BEGIN
					WITH numberedCatalogs AS
					( 
					   SELECT productCatalogId, ROW_NUMBER() OVER (PARTITION BY productCatalogGroupId ORDER BY SortOrder) AS rowNumber
					   FROM Zenvalix_ProductCatalog
					)
					UPDATE Zenvalix_ProductCatalog
					SET SortOrder = numberedCatalogs.rowNumber -1
					FROM numberedCatalogs
					WHERE Zenvalix_ProductCatalog.productCatalogId = numberedCatalogs.productCatalogId;
				END");

            var updatedRows = query.ExecuteUpdate();

            // Without this, cached query results in the CatalogFoundation region would keep
            // returning the old SortOrder values.
            if (updatedRows > 0)
                EvictCacheForProductCatalog(session);

            return updatedRows > 0;
        }

        private void EvictCacheForProductCatalog(ISession session)
        {
            session.Evict(typeof(ProductCatalog));
            string region = Constants.Cache.Regions.CatalogFoundation;
            session.SessionFactory.EvictQueries(region);
        }
    }
}
