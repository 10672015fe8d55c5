/*
 * Basket checks keyed by a basket Guid plus an integer legacy store id, each returning a bool and
 * accepting cancellation.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IBasketRepository
    {
        bool Exists(Guid basketId, int legacyStoreId, CancellationToken cancellationToken);
        bool HasBillingAddress(Guid basketId, int legacyStoreId, CancellationToken cancellationToken);
    }
}
