/*
 * Product existence check keyed by a sku and variantSku pair.
 */
using System.Threading;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IProductService
    {
        bool Exists(string sku, string variantSku, CancellationToken cancellationToken);
    }
}
