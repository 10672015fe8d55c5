using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	/// <summary>
	/// Returns the enabled, undeleted campaign items of enabled, undeleted campaigns that run now,
	/// by campaign priority and then item priority (lowest first).
	/// </summary>
	public class ActiveCampaignItemsQuery : ICannedQuery<CampaignItem>
	{
		public IEnumerable<CampaignItem> Execute(NHibernate.ISession session)
		{
			return session.CreateQuery(
					"select item from CampaignItem item join fetch item.Campaign campaign " +
					"where item.Enabled = :enabled and item.Deleted = :deleted " +
					"and campaign.Enabled = :enabled and campaign.Deleted = :deleted " +
					"and campaign.StartsOn <= :now and campaign.EndsOn >= :now " +
					"order by campaign.Priority, item.Priority")
				.SetParameter("enabled", true)
				.SetParameter("deleted", false)
				.SetParameter("now", DateTime.Now)
				.List<CampaignItem>().ToList();
		}
	}
}
