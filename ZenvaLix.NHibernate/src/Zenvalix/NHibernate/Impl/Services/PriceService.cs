/*
 * Looks up unit prices for a set of products, limited to the price groups the security service
 * returns. Both collaborators are set as properties and must be in place before the method is
 * called.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl.Services {
    public class PriceService : IPriceService {

        [Mandatory]
        public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }


        public virtual ProductsUnitPriceQueryResult GetPricesByProductGuids(params Guid[] productGuids) {
            
            var currentUserPriceGroupGuids = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();

            if (!currentUserPriceGroupGuids.Any()) {
                // With no price groups there is nothing to price against, so callers get null
                // instead of a query result and must check for it.
                return null;
            }

            // The product GUIDs are passed as given, so a call with no arguments sends an empty
            // array, and the minimum quantity is fixed at 1.
            return ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs {
                ProductGuids = productGuids,
                PriceGroupGuids = currentUserPriceGroupGuids,
                MinimumQuantity = 1
            });
        }

    }
}
