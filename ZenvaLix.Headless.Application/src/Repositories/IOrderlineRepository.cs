/*
 * Order line existence check by Guid alone, with no store parameter.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IOrderlineRepository
    {
        bool Exists(Guid orderlineId, CancellationToken cancellationToken);
    }
}
