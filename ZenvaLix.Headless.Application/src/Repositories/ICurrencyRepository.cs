/*
 * Existence check for a currency keyed by its isoCode string, with cancellation.
 */
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface ICurrencyRepository
    {
        bool Exists(string isoCode, CancellationToken cancellationToken);
    }
}
