/*
 * Serves dashboard widget data over authenticated HTTP routes: order status names, order counts
 * per product catalog group, a paged order search, counts of completed orders per date, and
 * today's completed order totals per billing currency. The class has no fields, and the actions
 * that need repositories or the security service resolve them from ObjectFactory on each call. The
 * count and search actions turn a comma-separated status string and an interval name into a status
 * list and a start date, query from that date up to now, then drop rows whose catalog group the
 * user may not view orders for. The count and currency actions add zero entries, so every
 * accessible group or active currency appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Transactions;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Controllers
{
	[RoutePrefix("Zenvalixapi/Widgets")]
	[IsAuthenticated]
	public class ZenvalixWidgetOrderController : ApiController
	{
		[Route("Orders/OrderStatuses/all")]
		public IHttpActionResult Get()
		{
			// Only the status names are returned, in the order the repository yields them.
			var orderStatuses = ObjectFactory.Instance.Resolve<IRepository<OrderStatus>>().Select().Select(x => x.Name).ToList();
			return Ok(orderStatuses);
		}

		[Route("Orders/Count")]
		public IHttpActionResult Post(PurchaseOrderCountRequest request)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
			// The string is split on commas without trimming, so a name with a surrounding space
			// matches no status and is silently dropped.
			IList<OrderStatus> orderStatuses = LoadOrderStatus(request.OrderStatusNames.Split(','));
			var startDate = GetStartDate(request.DateInterval);

			// This list is used twice: it limits the query, and below it decides which groups get
			// zero entries.
			IList<ProductCatalogGroup> productCatalogGroupsUserHasAccessTo = securityService.GetProductCatalogGroups();
			var orderCountByStore = ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroupCount>>()
			    .Select(new OrderCountByStoreAndStatusQuery(startDate,
			                                                DateTime.Now,
			                                                orderStatuses,
			                                                productCatalogGroupsUserHasAccessTo.Select(x => x.ProductCatalogGroupId).ToList()))
			    .ToList();

			// A group's row survives only if the group is not deleted, passes the role filter and
			// allows CanViewOrders.
			orderCountByStore = SecurityFilterForProductCatalogGroupCount(orderCountByStore);

			var purchaseOrderCounts = orderCountByStore.Select(x => new PurchaseOrderCount
			{
				ProductCatalogGroupName = x.ProductCatalogGroupName,
				OrderCount = x.OrderCount
			}).ToList();

			// Groups are matched by name, not id, so a group removed by the filter above still
			// comes back, with count 0.
			productCatalogGroupsUserHasAccessTo.Where(x => purchaseOrderCounts.All(y => y.ProductCatalogGroupName != x.Name))
			    .ForEach(x => { purchaseOrderCounts.Add(new PurchaseOrderCount { OrderCount = 0, ProductCatalogGroupName = x.Name }); });

			return Ok(purchaseOrderCounts);
		}

		[Route("Orders/Search")]
		public IHttpActionResult Post(PurchaseOrderSearchRequest request)
		{
			IList<OrderStatus> orderStatuses = LoadOrderStatus(request.OrderStatusNames.Split(','));
			var startDate = GetStartDate(request.DateInterval);

			var orderSummaries = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrderWidgetSummary>>()
			    .Select(new OrdersByCreatedDateRangeAndStatusQuery(startDate, DateTime.Now, orderStatuses, request.Skip, request.BatchSize))
			    .ToList();

			orderSummaries = SecurityFilterForOrderSummaries(orderSummaries);

			return Ok(orderSummaries);
		}

		[Route("Orders/OrdersByDates/{storeName}")]
		public IHttpActionResult Get(string storeName)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			// Identical date strings are grouped, so three strings of which two are equal become
			// two points, with Y values 2 and 1.
			var purchaseOrdersByCompletedDate = ObjectFactory.Instance.Resolve<IRepository<string>>().
			    Select(new CompletedDateFromOrdersQuery(securityService.ProductCatalogGroupsUserCanViewOrdersFor().Select(x => x.ProductCatalogGroupId).ToList())).
			    GroupBy(x => x).
			    Select(ConvertToDiagram);

			return Ok(purchaseOrdersByCompletedDate.ToList());
		}

		[Route("Orders/CurrencySummaryToday/{storeName}")]
		[HttpGet]
		public IHttpActionResult CurrencySummaryToday(string storeName)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			IList<PurchaseOrder> ordersCompletedToday = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrder>>()
			    .Select(new OrdersCompletedTodayQuery(securityService.ProductCatalogGroupsUserCanViewOrdersFor().Select(x => x.ProductCatalogGroupId).ToList()))
			    .ToList();

			// These are the distinct currencies of all non-deleted price groups.
			var currenciesToShow = PriceGroup.All().Where(x => !x.Deleted).Select(x => x.Currency).Distinct().ToList();

			// Order totals are summed per billing currency and formatted through Money with that
			// currency's ISO code.
			var currencySummaries = ordersCompletedToday.GroupBy(order => order.BillingCurrency)
			    .Select(groupedByCurrency => new CurrencySummary
			    {
				    Currency = groupedByCurrency.Key.ISOCode,
				    Sum = new Money(groupedByCurrency.Sum(x => x.OrderTotal.Value), groupedByCurrency.Key.ISOCode).ToString()
			    }).ToList();

			foreach (var currencyToShow in currenciesToShow)
			{
				// A currency with no orders today gets a zero entry, while order currencies
				// outside the price groups are still kept.
				if (currencySummaries.All(x => x.Currency != currencyToShow.ISOCode))
				{
					currencySummaries.Add(new CurrencySummary
					{
						Currency = currencyToShow.ISOCode,
						Sum = new Money(0m, currencyToShow.ISOCode).ToString()
					});
				}
			}

			return Ok(currencySummaries);
		}

		private List<ProductCatalogGroupCount> SecurityFilterForProductCatalogGroupCount(IList<ProductCatalogGroupCount> productCatalogGroupCounts)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
			// The group list and role filter are rebuilt on every call, not cached.
			var productCatalogGroupsWithAccess = securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().Where(x => !x.Deleted).ToList());
			return productCatalogGroupCounts.Where(x => productCatalogGroupsWithAccess.Any(y => y.ProductCatalogGroupId == x.ProductCatalogGroupId && securityService.CanViewOrders(y))).ToList();
		}

		private List<PurchaseOrderWidgetSummary> SecurityFilterForOrderSummaries(List<PurchaseOrderWidgetSummary> purchaseOrderSummaries)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
			var productCatalogGroupsWithAccess = securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().Where(x => !x.Deleted).ToList());
			return purchaseOrderSummaries.Where(x => productCatalogGroupsWithAccess.Any(y => y.ProductCatalogGroupId == x.ProductCatalogGroupId && securityService.CanViewOrders(y))).
			                              ToList();
		}

		/// <summary>
		/// Ranges run back from midnight today, and an unknown or null name falls back to the same
		/// 7 days as ThisWeek.
		/// </summary>
		private DateTime GetStartDate(string dateInterval)
		{
			switch (dateInterval)
			{
				case "Today":
					return DateTime.Now.Date;
				case "ThisWeek":
					return DateTime.Now.Date.AddDays(-7);
				case "ThisMonth":
					return DateTime.Now.Date.AddMonths(-1);
				case "ThisYear":
					return DateTime.Now.Date.AddYears(-1);
				default:
					return DateTime.Now.Date.AddDays(-7);
			}
		}

		private IList<OrderStatus> LoadOrderStatus(IList<string> orderStatusNames)
		{
			// Names are compared exactly, and a name that appears twice in the input still yields
			// the status only once.
			return OrderStatus.All().Where(x => orderStatusNames.Contains(x.Name)).ToList();
		}

		/// <summary>
		/// The grouping key becomes the X label and its count becomes Y.
		/// </summary>
		private CoordinatesData ConvertToDiagram(IGrouping<string, string> grouping)
		{
			return new CoordinatesData
			{
				X = grouping.Key,
				Y = grouping.Count()
			};
		}
	}
}
