using System;
using System.Threading;

namespace Zenvalix.Headless.Application.Services
{
    /// <summary>
    /// Checks that a store exists.
    /// </summary>
    public interface IStoreService
    {
        bool Exists(Guid storeId, CancellationToken cancellationToken);
    }
}
