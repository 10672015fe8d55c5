/*
 * Product existence check keyed by a sku and variantSku string pair.
 */
using System.Threading;

namespace ZenvaLix.Headless.Application.Repositories
{
    public interface IProductRepository
    {
        bool Exists(string sku, string variantSku, CancellationToken cancellationToken);
    }
}
