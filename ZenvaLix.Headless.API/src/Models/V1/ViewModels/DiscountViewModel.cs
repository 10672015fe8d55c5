/*
 * One applied discount: a required id and amount off the total, with an optional campaign name,
 * promotion name and description.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class DiscountViewModel
    {
        [Required]
        public decimal AmountOffTotal { get; set; }
        public string CampaignName { get; set; }
        public string Description { get; set; }
        [Required]
        public string Id { get; set; }
        public string PromotionName { get; set; }
    }
}
