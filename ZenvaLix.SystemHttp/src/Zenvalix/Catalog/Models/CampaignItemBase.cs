namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The built-in fields of a promotion (campaign item) as the v2 API shows them.
    /// </summary>
    public class CampaignItemBase : EntityMetaBase
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public bool AnyTargetAdvertises { get; set; }

        public bool AnyTargetAppliesAward { get; set; }

        public bool AllowNextCampaignItems { get; set; }

        public int? Priority { get; set; }
    }
}
