namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// A manual discount off an order's total, named by campaign and promotion.
    /// </summary>
    public class CreateOrderDiscountRequest
    {
        public Guid OrderGuid { get; set; }

        public decimal? AmountOffTotal { get; set; }

        public string CampaignName { get; set; }

        public string CampaignItemName { get; set; }

        public string Description { get; set; }
    }
}
