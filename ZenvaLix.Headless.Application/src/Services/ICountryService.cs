/*
 * Declares a contract for checking that a country exists by its Guid and for listing countries.
 */
using System;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    /// <summary>
    /// Country lookups and paged listings.
    /// </summary>
    public interface ICountryService
    {
        bool Exists(Guid countryId, CancellationToken cancellationToken);
        /// <summary>
        /// The listing takes its criteria in one input object and returns one output object.
        /// </summary>
        CountriesOutput Get(CountriesInput input, CancellationToken cancellationToken);
    }
}
