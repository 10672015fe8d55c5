/*
 * Returns the products of the category with the given Guid, as an IEnumerable rather than a list.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Synchronization
{
    public interface IGetProductsForCategory
    {
        IEnumerable<Product> GetProductsForCategory(Guid categoryGuid);
    }
}
