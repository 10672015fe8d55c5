/*
 * Renumbers the Priority of non-deleted campaigns to a gap-free 1..N sequence when the stored
 * values repeat or include 0. It then drops cached Campaign state so later reads see the new
 * order, and Execute reports true only when the update touched rows.
 */
namespace ZenvaLix.NHibernate.Impl
{
    using NHibernate;
    using ZenvaLix.EntitiesV2;

    public class NormalizeCampaignsPriorityOrderQuery : NHibernateQueryBase<bool>
    {
        #region Methods

        public override bool Execute()
        {
            // Renumbering runs only if there are more campaigns than distinct priorities or some
            // priority is 0. Ties keep the newer campaign first, so priorities 0, 2, 2 become 1,
            // 2, 3, with the newer of the two 2s at 2.
            var result = SessionProvider.GetSession()
                .CreateSQLQuery(@"
                IF (SELECT COUNT(*) FROM dbo.Zenvalix_Campaign WHERE Deleted = 0) > (SELECT COUNT(*) FROM (SELECT DISTINCT [Priority] FROM dbo.Zenvalix_Campaign WHERE Deleted = 0) AS InnerQuery)
				OR (
 					SELECT COUNT(*)
 						FROM dbo.Zenvalix_Campaign
 						WHERE [Priority] = 0 AND Deleted = 0
 				) > 0
                BEGIN
	                WITH numberedCampaigns AS
	                ( 
		                SELECT CampaignId, ROW_NUMBER() 
		                OVER (ORDER BY [Priority], CreatedOn desc) AS rowNumber
		                FROM Zenvalix_Campaign
		                WHERE Deleted = 0
	                )
	                UPDATE Zenvalix_Campaign
	                SET [Priority] = numberedCampaigns.rowNumber
	                FROM numberedCampaigns
	                WHERE Zenvalix_Campaign.CampaignId = numberedCampaigns.CampaignId
		                AND Deleted = 0;
                END")
                .ExecuteUpdate() > 0;

            if (result)
            {
                SessionProvider.GetSession().Evict(typeof(Campaign));
                var region = Constants.Cache.Regions.MarketingFoundation;
                SessionProvider.GetSession().SessionFactory.EvictQueries(region);
            }
            return result;
        }

        #endregion
    }
}
