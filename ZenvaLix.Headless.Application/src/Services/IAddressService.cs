/*
 * Creates billing or shipping addresses from an AddAddressInput. The shipping variant also takes a
 * shipping method Guid and a price group Guid, and both return AddAddressOutput.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IAddressService
    {
        AddAddressOutput CreateBillingAddress(AddAddressInput input, CancellationToken cancellationToken);
        AddAddressOutput CreateShippingAddress(Guid shippingMethodId, Guid priceGroupId, AddAddressInput input, CancellationToken cancellationToken);
    }
}
