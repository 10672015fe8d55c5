using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Builds a new product, or a new variant of a product; the caller validates and saves it.
    /// </summary>
    public interface ICreateProduct
    {
        Product Create(CreateProductRequest request);

        Product CreateVariant(CreateVariantRequest request);
    }
}
