/*
 * Pipeline for shipping addresses. It takes the shipping method and price group Guids alongside a
 * plain AddAddressInput and returns AddAddressOutput.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services.Pipelines
{
    public interface IAddShippingAddressPipeline
    {
        AddAddressOutput Execute(
            Guid shippingMethodId,
            Guid priceGroupId,
            AddAddressInput input,
            CancellationToken token);
    }
}
