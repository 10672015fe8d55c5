/*
 * Request body for setting a basket's shipping address and method; CultureCode, ShippingAddress
 * and ShippingMethodId are marked required, and PriceGroupId is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class AddShippingInformationRequest
    {
        [Required]
        public string CultureCode { get; set; }
        public string PriceGroupId { get; set; }
        [Required]
        public AddressRequest ShippingAddress { get; set; }
        [Required]
        public string ShippingMethodId { get; set; }
    }
}
