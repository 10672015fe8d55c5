/*
 * Carries the required culture code, new value and price group id for updating a basket order
 * property.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class UpdateBasketOrderPropertyRequest
    {
        [Required] public string CultureCode { get; set; }

        [Required] public string Value { get; set; }

        [Required] public string PriceGroupId { get; set; }
    }
}
