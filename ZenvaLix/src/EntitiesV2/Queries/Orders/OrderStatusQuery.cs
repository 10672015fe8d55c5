/*
 * Loads one OrderStatus by id and, in the same batch, preloads its purchase orders and each
 * order's customer, billing address, billing currency and product catalog group. Six cacheable
 * futures share the same id parameter and the CatalogFoundation region. They all run together the
 * first time the returned future is enumerated.
 */
namespace ZenvaLix.EntitiesV2.Queries.Orders
{
	using System.Collections.Generic;
	using NHibernate;

	public class OrderStatusQuery : ICannedQuery<OrderStatus>
	{
		private readonly int _orderStatusId;
		
		public OrderStatusQuery( int orderStatusId )
		{
			_orderStatusId = orderStatusId;
		}

		public IEnumerable<OrderStatus> Execute( ISession session )
		{
			// The same cache flag and region are used for all six queries, so they are cached and
			// cleared as a group.
			bool cacheable = true;
			string cacheRegion = Constants.Cache.Regions.CatalogFoundation;

			IEnumerable<OrderStatus> status = session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			// The left outer fetch keeps a status that has no purchase orders and fills its
			// PurchaseOrders collection.
			session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
				left outer join fetch orderStatus.PurchaseOrders
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			// The inner join on PurchaseOrders means the next four batches return nothing for a
			// status without orders. Only the fetched association on each order is loaded.
			session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
				inner join orderStatus.PurchaseOrders po
				left outer join fetch po.Customer
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
				inner join orderStatus.PurchaseOrders po
				left outer join fetch po.BillingAddress
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
				inner join orderStatus.PurchaseOrders po
				left outer join fetch po.BillingCurrency
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			session
				.CreateQuery(@"
                select orderStatus from OrderStatus orderStatus
				inner join orderStatus.PurchaseOrders po
				left outer join fetch po.ProductCatalogGroup
                where orderStatus.OrderStatusId = :orderStatusId")
				.SetParameter( "orderStatusId", _orderStatusId )
				.SetCacheable( cacheable )
				.SetCacheRegion( cacheRegion )
				.Future<OrderStatus>();

			// The future is returned without being enumerated, so no SQL runs until the caller
			// iterates it. The session must still be open at that point.
			return status;
		}
	}
}
