/*
 * Unlike the order and payment method services, Exists here takes only the integer legacy store id
 * and no Guid store id.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    /// <summary>
    /// Shipping method lookups by legacy store.
    /// </summary>
    public interface IShippingMethodService
    {
        bool Exists(Guid shippingMethodId, int legacyStoreId, CancellationToken cancellationToken);
        ShippingMethodsOutput Get(ShippingMethodsInput input, CancellationToken token);
    }
}
