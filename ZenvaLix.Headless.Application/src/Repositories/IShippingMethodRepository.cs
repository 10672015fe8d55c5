/*
 * Shipping method existence check that takes the method's Guid together with a legacy store id.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IShippingMethodRepository
    {
        bool Exists(Guid shippingMethodId, int legacyStoreId, CancellationToken cancellationToken);
    }
}
