/*
 * Loads the Product entities whose Guid is in args.ProductsGuids with one HQL query bound to a
 * parameter list, and returns them as a list.
 */
using System;
using System.Linq;
using ZenvaLix.NHibernate;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class ProductsByGuidQuery : NHibernateQueryBase<ProductsByGuidQueryArgs, ProductsByGuidQueryResult>
    {
        public override ProductsByGuidQueryResult Execute(ProductsByGuidQueryArgs args)
	    {
            // Future only registers the query. ToList enumerates it, which runs it together with
            // any other pending futures on the session.
            var products = SessionProvider.GetSession()
                                     .CreateQuery(@"select product from Product product 
                                    where product.Guid in (:productGuids)")
                                     .SetParameterList("productGuids", args.ProductsGuids)
                                     .Future<Product>().ToList();

            var result = new ProductsByGuidQueryResult()
            {
                Products = products.ToList()
            };

            return result;
	    }
    }
}
