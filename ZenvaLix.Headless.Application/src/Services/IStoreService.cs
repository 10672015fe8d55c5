/*
 * Store existence check by Guid, with cancellation support.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IStoreService
    {
        bool Exists(Guid storeId, CancellationToken cancellationToken);
    }
}
