using System;
using System.Linq;
using Zenvalix.Catalog;
using Zenvalix.Catalog.Models;
using Zenvalix.Infrastructure.Components.Windsor;
using Zenvalix.Security;
using Zenvalix.Security.Default;

namespace Zenvalix.NHibernate.Impl.Services {
    public class PriceService : IPriceService {

        [Mandatory]
        public IQuery<ProductsUnitPriceQueryArgs, ProductsUnitPriceQueryResult> ProductsUnitPriceQuery { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }


        public virtual ProductsUnitPriceQueryResult GetPricesByProductGuids(params Guid[] productGuids) {
            
            var currentUserPriceGroupGuids = SecurityService.GetPriceGroups().Select(x => x.Guid).ToList();

            if (!currentUserPriceGroupGuids.Any()) {
                return null;
            }

            return ProductsUnitPriceQuery.Execute(new ProductsUnitPriceQueryArgs {
                ProductGuids = productGuids,
                PriceGroupGuids = currentUserPriceGroupGuids,
                MinimumQuantity = 1
            });
        }

    }
}
