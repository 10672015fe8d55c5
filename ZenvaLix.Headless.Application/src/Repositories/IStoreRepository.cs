/*
 * Store existence check by Guid, with cancellation support.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IStoreRepository
    {
        bool Exists(Guid storeId, CancellationToken cancellationToken);
    }
}
