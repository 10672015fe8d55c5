/*
 * Deletes a campaign item node. The id is parsed from Alias once "campaignItem_" is removed, and
 * the loaded item is run through the "DeleteCampaignItem" pipeline. Delete returns false when
 * parsing or loading fails.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;
    using Convert = System.Convert;

    public class CampaignItemTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (!TryGetCampaignItemId(out id)) { return false; }

            CampaignItem campaignItem = CampaignItem.Get(id);
            if (campaignItem == null) { return false; }

            ObjectFactory.Instance.Resolve<Pipelines.IPipeline<CampaignItem>>("DeleteCampaignItem").Execute(campaignItem);
            return true;
        }

        bool TryGetCampaignItemId(out int id)
        {
            return int.TryParse(Alias.Replace("campaignItem_", string.Empty), out id);
        }
    }
}
