/*
 * Billing-address request body; it adds nothing to the inherited AddressRequest fields.
 */
namespace ZenvaLix.Headless.API.Models.V1.Request
{
    public class AddBillingAddressRequest : AddressRequest
    {
    }
}
