/*
 * Loads one product by id by handing a one-element id list, and the cacheable flag, to
 * MultipleProductQuery. The one-argument constructor turns caching on.
 */
using System.Collections.Generic;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class SingleProductQuery : ICannedQuery<Product>
    {
        readonly int _productId;
        readonly bool _cacheable;

        public SingleProductQuery(int productId)
            : this(productId, true)
        {
        }

        public SingleProductQuery(int productId, bool cacheable)
        {
            _productId = productId;
            _cacheable = cacheable;
        }

        public IEnumerable<Product> Execute(ISession session)
        {
            // The product id is wrapped in a new single-item list. Whatever MultipleProductQuery
            // returns for it is passed back unchanged.
            var productQueryPlugin = new MultipleProductQuery(new List<int> { _productId }, _cacheable);

            return productQueryPlugin.Execute(session);
        }
    }
}
