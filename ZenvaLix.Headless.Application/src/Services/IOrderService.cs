/*
 * Each method takes both the Guid store id and the integer legacy store id, so callers must have
 * both before they check or load an order.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    /// <summary>
    /// Order lookups scoped by store.
    /// </summary>
    public interface IOrderService
    {
        bool Exists(Guid orderId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
        GetOrderOutput Get(Guid orderId, Guid storeId, int legacyStoreId, CancellationToken cancellationToken);
    }
}
