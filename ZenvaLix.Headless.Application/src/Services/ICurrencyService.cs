/*
 * Currency existence check scoped to a store Guid and an isoCode string.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Services
{
    public interface ICurrencyService
    {
        bool Exists(Guid storeId, string isoCode, CancellationToken cancellationToken);
    }
}
