/*
 * Renumbers CampaignItem priorities within each campaign when a campaign holds duplicate
 * priorities or any item has priority 0. It then clears cached CampaignItem state and the
 * MarketingFoundation query region, and Execute returns true only if rows were updated.
 */
namespace ZenvaLix.NHibernate.Impl
{
    using NHibernate;
    using ZenvaLix.EntitiesV2;

    public class NormalizePromotionsPriorityOrderQuery : NHibernateQueryBase<bool>
    {
        #region Methods

        public override bool Execute()
        {
            // The first check counts non-deleted items that sit in a (CampaignId, Priority) group
            // of two or more, so a single duplicate already makes it at least 2. ROW_NUMBER
            // restarts per CampaignId: items 1, 1, 3 in one campaign become 1, 2, 3 with the newer
            // tied item taking 1, while each other campaign's items are numbered from 1 on their
            // own.
            var result = SessionProvider.GetSession()
                .CreateSQLQuery(@"
            IF (
		            SELECT COUNT(*) FROM dbo.Zenvalix_CampaignItem AS A
		            INNER JOIN 
		            (
			            SELECT [Priority], CampaignId
				            FROM dbo.Zenvalix_CampaignItem
				            WHERE Deleted = 0
				            GROUP BY CampaignId, [Priority]
				            HAVING COUNT(*) > 1
		            ) AS B
		            ON A.[Priority] = B.[Priority] AND A.CampaignId = B.CampaignId
		            WHERE A.Deleted = 0
	            ) > 1
			OR (
					SELECT COUNT(*)
						FROM dbo.Zenvalix_CampaignItem
						WHERE [Priority] = 0 AND Deleted = 0
				) > 0
            BEGIN
	            WITH numberedCampaignItems AS
	            (
		            SELECT CampaignItemId, ROW_NUMBER()
		            OVER (PARTITION BY CampaignId ORDER BY [Priority], CreatedOn desc) AS rowNumber
		            FROM Zenvalix_CampaignItem
		            WHERE Deleted = 0
	            )
	            UPDATE Zenvalix_CampaignItem
	            SET [Priority] = numberedCampaignItems.rowNumber
	            FROM numberedCampaignItems
	            WHERE Zenvalix_CampaignItem.CampaignItemId = numberedCampaignItems.CampaignItemId
		            AND Deleted = 0;
            END")
                .ExecuteUpdate() > 0;

            if (result)
            {
                SessionProvider.GetSession().Evict(typeof(CampaignItem));
                var region = Constants.Cache.Regions.MarketingFoundation;
                SessionProvider.GetSession().SessionFactory.EvictQueries(region);
            }
            return result;
        }

        #endregion
    }
}
