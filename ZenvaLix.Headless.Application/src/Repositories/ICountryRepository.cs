/*
 * Existence check for a country identified by Guid, with cancellation support.
 */
using System;
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface ICountryRepository
    {
        bool Exists(Guid countryId, CancellationToken cancellationToken);
    }
}
