/*
 * Request body for adding a product to a basket. Fields the client leaves out keep their
 * initializers, so a bare request asks for quantity 1 with AddToExistingOrderLine true; Price,
 * VariantSku and CustomProperties are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class AddToBasketRequest
    {
        public bool AddToExistingOrderLine { get; set; } = true;
        [Required]
        public string CultureCode { get; set; }
        public IReadOnlyCollection<CustomPropertyRequest> CustomProperties { get; set; }
        public decimal? Price { get; set; }
        [Required]
        public string PriceGroupId { get; set; }
        [Required]
        public string ProductCatalogId { get; set; }
        public int Quantity { get; set; } = 1;
        [Required]
        public string Sku { get; set; }
        public string VariantSku { get; set; }
    }
}
