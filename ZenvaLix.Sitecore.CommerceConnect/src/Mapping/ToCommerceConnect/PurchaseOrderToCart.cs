using System.Linq;
using Sitecore.Commerce.Entities.Carts;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Sitecore.CommerceConnect.Models;

namespace ZenvaLix.Sitecore.CommerceConnect.Mapping.ToCommerceConnect
{
    /// <summary>
    /// The cart of a basket: the order's id and Commerce Connect user (the order property that
    /// RunSitecoreCommerceCreateOrResumeCart sets), its buyer and one line per order line, whose product is a
    /// ZenvaLixCartProduct with the line's SKU, variant SKU, name and unit price. The shop is the host's: Commerce Connect
    /// sets it from the request. No order gives no cart.
    /// </summary>
    public class PurchaseOrderToCart : IMapping<PurchaseOrder, Cart>
    {
        private readonly IMapping<PurchaseOrder, CartParty> _mapPurchaseOrderToCartParty;

        public PurchaseOrderToCart(IMapping<PurchaseOrder, CartParty> mapPurchaseOrderToCartParty)
        {
            _mapPurchaseOrderToCartParty = mapPurchaseOrderToCartParty;
        }

        public Cart Map(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null)
            {
                return null;
            }

            var currency = purchaseOrder.BillingCurrency == null ? null : purchaseOrder.BillingCurrency.ISOCode;
            return new Cart
            {
                ExternalId = purchaseOrder.Id.ToString(),
                UserId = purchaseOrder["CommerceConnectUserIdentifier"],
                Parties = { _mapPurchaseOrderToCartParty.Map(purchaseOrder) },
                Lines = purchaseOrder.OrderLines.Select(line => new CartLine
                {
                    ExternalId = line.Id.ToString(),
                    Quantity = line.Quantity,
                    Product = new ZenvaLixCartProduct
                    {
                        ProductId = line.Sku,
                        ProductVariantId = line.VariantSku,
                        ProductName = line.ProductName,
                        Price = new global::Sitecore.Commerce.Entities.Prices.Price { Amount = line.Price, CurrencyCode = currency }
                    }
                }).ToList()
            };
        }
    }
}
