/*
 * Order existence check that needs both the order Guid and a legacy store id.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IOrderRepository
    {
        bool Exists(Guid orderId, int legacyStoreId, CancellationToken cancellationToken);
    }
}
