/*
 * Fetches sales reports by resolving a repository from ObjectFactory and running a canned query.
 * The overloads without a group pass null, which ends up as a one-item list holding null rather
 * than an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2
{
    public class SPs
    {
        public IEnumerable<StoreSalesSummary> GetSalesTotals(DateTime startDate, DateTime endDate)
        { return GetSalesTotals(startDate, endDate, null); }
        public IEnumerable<StoreSalesSummary> GetSalesTotals(DateTime startDate, DateTime endDate, ProductCatalogGroup productCatalogGroup)
        {
            // Resolves the repository on every call; the date range and group list go to
            // StoreSalesSummaryQuery unchanged.
            return ObjectFactory.Instance.Resolve<IRepository<StoreSalesSummary>>().Select(new StoreSalesSummaryQuery(startDate, endDate, new List<ProductCatalogGroup>() {productCatalogGroup}));
        }

        public IEnumerable<ProductSalesSummary> GetProductTop10()
        { return GetProductTop10(null); }
        public IEnumerable<ProductSalesSummary> GetProductTop10(ProductCatalogGroup productCatalogGroup)
        {
            return ObjectFactory.Instance.Resolve<IRepository<ProductSalesSummary>>().Select(new ProductTop10Query(new List<ProductCatalogGroup>() {productCatalogGroup}));
        }
    }
}
