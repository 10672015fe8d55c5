using System;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of creating a promotion in a campaign.
    /// </summary>
    public class CreatePromotionRequest
    {
        public Guid CampaignGuid { get; set; }

        public string Name { get; set; }

        public Guid DefinitionGuid { get; set; }
    }
}
