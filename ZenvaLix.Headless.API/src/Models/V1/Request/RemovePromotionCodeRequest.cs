/*
 * Carries the required culture code and price group id for removing a promotion code.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class RemovePromotionCodeRequest
    {
        [Required] public string CultureCode { get; set; }

        [Required] public string PriceGroupId { get; set; }
    }
}
