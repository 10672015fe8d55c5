/*
 * Extends the Commerce Connect cart product with string properties for a product variant id and a
 * product name.
 */
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Entities.Prices;

namespace ZenvaLix.Sitecore.CommerceConnect.Models
{
    public class ZenvaLixCartProduct : CartProduct
    {
        public string ProductVariantId { get; set; }
        public string ProductName { get; set; }
    }
}
