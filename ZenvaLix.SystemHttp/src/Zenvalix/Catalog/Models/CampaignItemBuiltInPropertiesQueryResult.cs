namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The built-in fields of one promotion, with its id and its campaign's id for the legacy
    /// edit links.
    /// </summary>
    public class CampaignItemBuiltInPropertiesQueryResult : CampaignItemBase
    {
        public int Id { get; set; }

        public int ParentId { get; set; }
    }
}
