/*
 * Totals revenue and counts completed purchase orders per store and billing currency within a date
 * range, for the requested stores that are not deleted. Orders are narrowed by date, store and
 * status before grouping, so the aggregation runs in the query and one item comes back per store
 * and currency pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.NHibernate.Impl
{
	public class DashboardOverviewQuery : NHibernateQueryBase<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>
	{
		public override DashboardOverviewQueryResult Execute(DashboardOverviewQueryArgs args)
		{
			var orders = SessionProvider.GetSession().Query<EntitiesV2.PurchaseOrder>()
				.Where(x => x.CompletedDate >= args.From && x.CompletedDate <= args.To)
				.Where(x => args.StoreGuids.Contains(x.ProductCatalogGroup.Guid))
				.Where(x => !x.ProductCatalogGroup.Deleted);

			// Virtual hook so a subclass can change which statuses count; it runs before grouping
			// so only kept orders reach the totals.
			orders = FilterQueryByOrderStatus(orders);

			var query = orders
				.GroupBy(x => new
				{
					CurrencyISOCode = x.BillingCurrency.ISOCode, CurrencyGuid = x.BillingCurrency.Guid,
					StoreName = x.ProductCatalogGroup.Name, StoreGuid = x.ProductCatalogGroup.Guid
				})
				.Select(y => new DashboardOverviewQueryResult.Item
				{
					Revenue = y.Sum(z => z.OrderTotal).Value, CurrencyISOCode = y.Key.CurrencyISOCode, StoreName = y.Key.StoreName,
					StoreGuid = y.Key.StoreGuid, CurrencyGuid = y.Key.CurrencyGuid, OrdersCount = y.Count()
				});

			return new DashboardOverviewQueryResult() { Items = query.ToList() };
		}

		protected virtual IQueryable<EntitiesV2.PurchaseOrder> FilterQueryByOrderStatus(IQueryable<EntitiesV2.PurchaseOrder> query)
		{
			var allowedOrderStatusIds = new List<int>
			{
				2, 3,
				5, 6
			};
			query = query.Where(x => allowedOrderStatusIds.Contains(x.OrderStatus.OrderStatusId));
			return query;
		}
	}
}
