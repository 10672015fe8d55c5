using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The promotion (campaign item) whose built-in fields are read.
    /// </summary>
    public class CampaignItemBuiltInPropertiesQueryArgs
    {
        public Guid CampaignItemGuid { get; set; }
    }
}
