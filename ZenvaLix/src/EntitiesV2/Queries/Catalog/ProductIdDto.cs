/*
 * Carries one product id, set by alias from the product id queries.
 */
namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductIdDto
    {
        public int ProductId { get; set; }
    }
}
