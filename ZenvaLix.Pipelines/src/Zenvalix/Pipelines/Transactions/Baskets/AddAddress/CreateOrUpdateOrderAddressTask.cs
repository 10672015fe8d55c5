/*
 * Pipeline step that fills an order address from an AddAddressRequest and attaches it to the
 * request's purchase order. Execute uses the request's existing address when one is given,
 * otherwise a new OrderAddress. UpdateOrderAddress then copies the request fields onto it and
 * resolves the country by id through the country repository. Execute links the address to the
 * purchase order, adds it to that order's OrderAddresses and puts it on the response for the
 * caller.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddAddress
{
    /// <summary>
    /// A pipeline task responsible for adding a new <see cref="OrderAddress"/> to the <see cref="PurchaseOrder"/>.
    /// </summary>
    /// <example>
    /// var orderAddress = AddAddressPipeline.Execute(new AddAddressPipelineArgs(purchaseOrder, "Billing"))
    /// </example>
    public class CreateOrUpdateOrderAddressTask : IPipelineTask<IPipelineArgs<AddAddressRequest, AddAddressResult>>
    {
        private readonly IRepository<Country> _countryRepository;

        public CreateOrUpdateOrderAddressTask(IRepository<Country> countryRepository)
        {
            _countryRepository = countryRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddAddressRequest, AddAddressResult> subject)
        {
            var orderAddress = new OrderAddress();
            
            if (subject.Request.ExistingOrderAddress != null)
            {
                orderAddress = subject.Request.ExistingOrderAddress; 
            }

            UpdateOrderAddress(subject.Request, orderAddress);

            orderAddress.PurchaseOrder = subject.Request.PurchaseOrder;
            subject.Request.PurchaseOrder.OrderAddresses.Add(orderAddress);

            // Exposes the resulting address on the response, so the caller receives the created or
            // updated instance.
            subject.Response.OrderAddress = orderAddress;
            return PipelineExecutionResult.Success;
        }

        private void UpdateOrderAddress(AddAddressRequest addAddressRequest, OrderAddress orderAddress)
        {
            orderAddress.AddressName     = addAddressRequest.AddressName;
            orderAddress.Attention       = addAddressRequest.Attention;
            orderAddress.City            = addAddressRequest.City;
            orderAddress.CompanyName     = addAddressRequest.Company;
            // Country is looked up by CountryId rather than copied, so the id should refer to an
            // existing country; ValidateAddAddressArgumentsTask only checks that it is positive.
            orderAddress.Country         = _countryRepository.Get(addAddressRequest.CountryId);
            orderAddress.EmailAddress    = addAddressRequest.EmailAddress;
            orderAddress.FirstName       = addAddressRequest.FirstName;
            orderAddress.LastName        = addAddressRequest.LastName;
            orderAddress.Line1           = addAddressRequest.Line1;
            orderAddress.Line2           = addAddressRequest.Line2;
            orderAddress.MobilePhoneNumber = addAddressRequest.MobilePhoneNumber;
            orderAddress.PhoneNumber     = addAddressRequest.PhoneNumber;
            orderAddress.PostalCode      = addAddressRequest.PostalCode;
            orderAddress.PurchaseOrder     = addAddressRequest.PurchaseOrder;
            orderAddress.State           = addAddressRequest.State;
        }
    }
}
