/*
 * Compares products by ProductId alone and hashes that same value, so two instances with the same
 * ProductId count as one; null arguments throw.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2
{
    public class ProductComparer : IEqualityComparer<Product>
    {
        public bool Equals(Product x, Product y)
        {
            return x.ProductId == y.ProductId;
        }

        public int GetHashCode(Product obj)
        {
            return obj.ProductId.GetHashCode();
        }
    }
}
