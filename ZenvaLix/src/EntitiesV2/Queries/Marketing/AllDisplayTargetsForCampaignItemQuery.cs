/*
 * Loads the targets of one campaign item that are enabled for display, as a canned query run
 * against an NHibernate session.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class AllDisplayTargetsForCampaignItemQuery : ICannedQuery<Target>
	{
		#region Properties
		private CampaignItem CampaignItem { get; set; }		
		#endregion

		public AllDisplayTargetsForCampaignItemQuery(CampaignItem campaignItem)
		{
			CampaignItem = campaignItem;
		}

		#region Methods implemented from ICannedQuery
		public IEnumerable<Target> Execute(ISession session)
		{
			// Future defers the query, but ToList enumerates it at once, so the list is filled
			// before Execute returns.
			return session.CreateQuery("from Target where CampaignItemId = :campaignItemId and EnabledForDisplay = 'true'")
					.SetParameter("campaignItemId", CampaignItem.CampaignItemId).Future<Target>().ToList();
		}		
		#endregion
	}
}
