/*
 * Builds a Commerce Connect CartParty from a purchase order. It creates an empty CartParty and
 * hands it to the injected IMapValues, which fills it in place, so that mapper alone decides which
 * values are set.
 */
using Sitecore.Commerce.Entities;
using Sitecore.Commerce.Entities.Carts;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Sitecore.CommerceConnect.Mapping.ToCommerceConnect
{
    public class PurchaseOrderToCartParty : IMapping<PurchaseOrder, CartParty>
    {
        private readonly IMapValues<PurchaseOrder, CartParty> _setCartPartyValuesFromIAddress;

        public PurchaseOrderToCartParty(IMapValues<PurchaseOrder, CartParty> setCartPartyValuesFromIAddress)
        {
            _setCartPartyValuesFromIAddress = setCartPartyValuesFromIAddress;
        }

        public CartParty Map(PurchaseOrder purchaseOrder)
        {
            var cartParty = new CartParty();
            // Each call returns a new CartParty that is filled here and never shared between
            // calls.
            _setCartPartyValuesFromIAddress.MapValues(purchaseOrder, cartParty);

            return cartParty;
        }
    }
}
