/*
 * Product kinds are numbered from 1, so 0 matches no member.
 */
namespace ZenvaLix.Search.Models
{
    public enum ProductType
    {
        ProductFamily = 1,
        Product = 2,
        Variant = 3
    }
}
