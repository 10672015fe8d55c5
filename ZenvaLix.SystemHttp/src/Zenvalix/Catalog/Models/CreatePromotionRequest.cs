using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// What a new promotion is built from.
    /// </summary>
    public class CreatePromotionRequest
    {
        public Guid CampaignGuid { get; set; }

        public string Name { get; set; }

        public Guid DefinitionGuid { get; set; }
    }
}
