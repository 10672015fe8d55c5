/*
 * Deletes a campaign node. For example, Alias "campaign_7" gives id 7, and that campaign is run
 * through the "DeleteCampaign" pipeline. Delete returns false if the id doesn't parse or no
 * campaign is found.
 */
using System;
using System.Web.UI;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class CampaignTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (!TryGetCampaignId(out id)) { return false; }

            Campaign campaign = Campaign.Get(id);
            if (campaign == null) { return false; }

            var pipeline = ObjectFactory.Instance.Resolve<Pipelines.IPipeline<Campaign>>("DeleteCampaign");
            pipeline.Execute(campaign);

            return true;
        }

        bool TryGetCampaignId(out int id)
        {
            return int.TryParse(Alias.Replace("campaign_", string.Empty), out id);
        }
    }
}
