/*
 * One applied discount: the amount taken off the total, with campaign, promotion and description
 * text.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class DiscountOutput
    {
        public decimal AmountOffTotal { get; set; }
        public string CampaignName { get; set; }
        public string Description { get; set; }
        public Guid Id { get; set; }
        public string PromotionName { get; set; }
    }
}
