/*
 * Builds a revenue summary of purchase orders, split by store and billing currency, over a
 * completion-date window. Execute narrows orders by date, by the requested store guids and by
 * stores not marked deleted. It then passes the query through the overridable status filter, then
 * groups and aggregates. The database query runs only once, at ToList.
 */
using NHibernate.Linq;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
    public class DashboardOverviewQuery : NHibernateQueryBase<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>
    {
        public override DashboardOverviewQueryResult Execute(DashboardOverviewQueryArgs args)
        {
            // Both date bounds are inclusive. Orders whose store guid is absent from
            // args.StoreGuids are dropped, so an empty guid list yields no items.
            IQueryable<PurchaseOrder> query = SessionProvider.GetSession().Query<PurchaseOrder>()
                .Where(x => x.CompletedDate >= args.From)
                .Where(x => x.CompletedDate <= args.To)
                .Where(x => args.StoreGuids.Contains(x.ProductCatalogGroup.Guid))
                .Where(x => !x.ProductCatalogGroup.Deleted);

            // Applied before grouping so the status restriction becomes part of the same database
            // query; subclasses can override it to change which statuses count.
            query = FilterQueryByOrderStatus(query);

            // Grouping by currency as well as store keeps amounts in different currencies apart:
            // one store billing in two currencies produces two items, each with its own summed
            // OrderTotal and order count.
            var results = query.GroupBy(x => new { CurrencyISOCode = x.BillingCurrency.ISOCode, CurrencyGuid = x.BillingCurrency.Guid, StoreName = x.ProductCatalogGroup.Name, StoreGuid = x.ProductCatalogGroup.Guid })
                               .Select(y => new DashboardOverviewQueryResult.Item()
                               {
                                   Revenue = y.Sum(z => z.OrderTotal).Value,
                                   CurrencyISOCode = y.Key.CurrencyISOCode,
                                   StoreName = y.Key.StoreName,
                                   StoreGuid = y.Key.StoreGuid,
                                   CurrencyGuid = y.Key.CurrencyGuid,
                                   OrdersCount = y.Count()
                               })
                               .ToList();

            return new DashboardOverviewQueryResult() { Items = results };

        }

        protected virtual IQueryable<PurchaseOrder> FilterQueryByOrderStatus(IQueryable<PurchaseOrder> query)
        {
            // Only orders whose status id is one of these four values are counted.
            var allowedOrderStatusIds = new List<int>() { 2, 3, 5, 6 };

            query = query.Where(x => allowedOrderStatusIds.Contains(x.OrderStatus.OrderStatusId));

            return query;
        }
    }
}
