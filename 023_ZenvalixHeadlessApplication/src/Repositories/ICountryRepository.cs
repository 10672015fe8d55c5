using System;
using System.Threading;

namespace Zenvalix.Headless.Application.Repositories
{
    /// <summary>
    /// Checks that a country id exists.
    /// </summary>
    public interface ICountryRepository
    {
        bool Exists(Guid countryId, CancellationToken cancellationToken);
    }
}
