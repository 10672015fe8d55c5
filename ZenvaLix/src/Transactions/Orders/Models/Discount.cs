namespace ZenvaLix.Transactions.Orders.Models
{
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// A discount on an order as the v2 API shows it.
    /// </summary>
    public class Discount : EntityMetaBase
    {
        public int Id { get; set; }

        public string CampaignName { get; set; }

        public string CampaignItemName { get; set; }

        public string Description { get; set; }

        public decimal AmountOffTotal { get; set; }
    }
}
