using System.Threading;

namespace Zenvalix.Headless.Application.Repositories
{
    /// <summary>
    /// Currencies are keyed by ISO code, not by id.
    /// </summary>
    public interface ICurrencyRepository
    {
        bool Exists(string isoCode, CancellationToken cancellationToken);
    }
}
