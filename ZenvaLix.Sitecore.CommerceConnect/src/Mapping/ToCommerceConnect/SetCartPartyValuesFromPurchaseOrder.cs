/*
 * Copies a purchase order's id and its buyer's identity onto a CartParty. The buyer is taken from
 * the customer first, then from the billing address, and fixed placeholder values are used when
 * neither exists.
 */
using Sitecore.Commerce.Entities.Carts;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Sitecore.CommerceConnect.Mapping;
using ZenvaLix.Sitecore.CommerceConnect.Models;

namespace ZenvaLix.Sitecore.CommerceConnect.Mapping.ToCommerceConnect
{
    public class SetCartPartyValuesFromPurchaseOrder : IMapValues<PurchaseOrder, CartParty>
    {
        public void MapValues(PurchaseOrder source, CartParty target)
        {
            // ExternalId is written in every case, before the branch that picks the party.
            target.ExternalId = source.Id.ToString();
            if (source.Customer != null)
            {
                target.PartyID = source.Customer.Id.ToString();
                target.Name = source.Customer.FirstName + " " + source.Customer.LastName;
            }
            else if (source.BillingAddress != null)
            {
                // With no customer and a billing address named Ann Lee, PartyID becomes the
                // address id and Name becomes "Ann Lee".
                target.PartyID = source.BillingAddress.AddressId.ToString();
                target.Name = source.BillingAddress.FirstName + " " + source.BillingAddress.LastName;
            }
            else
            {
                target.PartyID = "Unknown_PartyId";
                target.Name = "Unknown_PartyName"; 
            }
        }
    }
}
