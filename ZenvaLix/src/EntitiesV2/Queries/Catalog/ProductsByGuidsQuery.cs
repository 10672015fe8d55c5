using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductsByGuidsQuery : ICannedQuery<Product>
    {
        private readonly IList<Guid> _productGuids;

        public ProductsByGuidsQuery(IList<Guid> productGuids)
        {
            _productGuids = productGuids;
        }

        /// <summary>
        /// Unlike the id-based queries, there is no guard for a null guid list before it
        /// is bound to the "in" parameter; an empty list yields no products.
        /// </summary>
        public IEnumerable<Product> Execute(ISession session)
        {
            if (_productGuids != null && _productGuids.Count == 0)
                return Enumerable.Empty<Product>();

            // Results come back in the database's order, not the order of the given guids.
            return session.CreateQuery(
                    @"
					select product from Product product 
					where product.Guid in (:guids)
				")
                .SetParameterList("guids", _productGuids)
                .Future<Product>().ToList();
        }
    }
}
