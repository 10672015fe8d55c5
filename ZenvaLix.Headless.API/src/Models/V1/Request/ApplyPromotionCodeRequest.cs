/*
 * Request body for applying a promotion code; it carries only the culture and price group, and
 * both are required.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class ApplyPromotionCodeRequest
    {
        [Required]
        public string CultureCode { get; set; }
        [Required]
        public string PriceGroupId { get; set; }
    }
}
