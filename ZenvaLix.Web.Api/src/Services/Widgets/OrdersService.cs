/*
 * Serves order data to widgets: order counts per product catalog group, paged order summaries over
 * a recent date window, and the interval and status names that the widgets choose from. Both Post
 * handlers take the same path: they turn the comma-separated status names into OrderStatus
 * objects, map the interval name to a start date with DateTime.Now as the end, run a repository
 * query, and then drop rows for catalog groups whose orders the current user may not view. The
 * count handler then pads its result with zero rows, matched by name, for groups that are missing
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Runtime;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Transactions;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Model;
using ZenvaLix.Security;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [IsAuthenticated]
    public class OrdersService : Service, IWebService
    {
        private readonly IResourceManager _resourceManager;
        /// <summary>
        /// Supplies the catalog group list for the count query; the two filter helpers resolve
        /// their own ISecurityService from ObjectFactory instead.
        /// </summary>
        private readonly ISecurityService _securityService;

        public OrdersService(IResourceManager resourceManager, ISecurityService securityService)
        {
            _resourceManager = resourceManager;
            _securityService = securityService;
        }

        public IList<PurchaseOrderCount> Post(PurchaseOrderCountRequest request)
        {
            // Split keeps spaces and empty entries, and LoadOrderStatus matches names exactly, so
            // padded or unknown names select nothing; a null OrderStatusNames throws here.
            IList<OrderStatus> orderStatus = LoadOrderStatus(request.OrderStatusNames.Split(','));
            DateTime startDate = GetStartDate(request.DateInterval);
            IList<ProductCatalogGroup> productCatalogGroups = _securityService.GetProductCatalogGroups();

            // The window runs from startDate to now and is restricted to the ids of the groups
            // fetched above.
            var query = ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroupCount>>().Select(new OrderCountByStoreAndStatusQuery(startDate, DateTime.Now, orderStatus,
                    productCatalogGroups.Select(x => x.ProductCatalogGroupId).ToList()));

            var productCatalogGroupCounts = query.ToList();

            // Keeps only rows whose group is not deleted, passes the role filter and allows
            // CanViewOrders.
            productCatalogGroupCounts = SecurityFilterForProductCatalogGroupCount(productCatalogGroupCounts);

            var purchaseOrderCounts =
                productCatalogGroupCounts.Select(x => new PurchaseOrderCount
                    {
                        ProductCatalogGroupName = x.ProductCatalogGroupName,
                        OrderCount =
                            x.OrderCount
                    })
                                         .ToList();

            // Appends a zero row for each fetched group whose name has no row yet. For example,
            // with groups A, B and C and rows only for A, the result is A=n, B=0, C=0. A group
            // removed by the filter above also comes back with 0 if it was fetched.
            productCatalogGroups.Where(x => purchaseOrderCounts.All(y => y.ProductCatalogGroupName != x.Name))
                                .ForEach(
                                    x =>
                                    purchaseOrderCounts.Add(new PurchaseOrderCount
                                        {
                                            OrderCount = 0,
                                            ProductCatalogGroupName = x.Name
                                        }));

            return purchaseOrderCounts;
        }

        public IList<PurchaseOrderWidgetSummary> Post(PurchaseOrderSearchRequest request)
        {
            var orderStatus = LoadOrderStatus(request.OrderStatusNames.Split(','));
            var startDate = GetStartDate(request.DateInterval);
            // Paging with Skip and BatchSize happens in the query, before the security filter, so
            // a page can hold fewer than BatchSize rows.
            var query = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrderWidgetSummary>>().Select(new OrdersByCreatedDateRangeAndStatusQuery(startDate, DateTime.Now,
                    orderStatus, request.Skip, request.BatchSize));

            var purchaseOrderSummaries = query.ToList();

            purchaseOrderSummaries = SecurityFilterForOrderSummaries(purchaseOrderSummaries);

            return purchaseOrderSummaries;
        }

        private IList<OrderStatus> LoadOrderStatus(IList<string> orderStatusNames)
        {
            // The result follows the order of OrderStatus.All(), not the requested order; repeated
            // names add nothing.
            return OrderStatus.All().Where(x => orderStatusNames.Contains(x.Name)).ToList();
        }

        /// <summary>
        /// Rebuilds the accessible group list on every call: all non-deleted groups, narrowed by
        /// the role filter, then for each row a match on ProductCatalogGroupId together with
        /// CanViewOrders.
        /// </summary>
        private List<PurchaseOrderWidgetSummary> SecurityFilterForOrderSummaries(List<PurchaseOrderWidgetSummary> purchaseOrderSummaries)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var productCatalogGroupsWithAccess =
                securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(
                    ProductCatalogGroup.All().Where(x => !x.Deleted).ToList());

            return purchaseOrderSummaries.Where(x =>
                                                productCatalogGroupsWithAccess.Any(
                                                    y => y.ProductCatalogGroupId == x.ProductCatalogGroupId &&
                                                         securityService.CanViewOrders(y))).ToList();
        }

        /// <summary>
        /// Applies the same rule as SecurityFilterForOrderSummaries, but to count rows.
        /// </summary>
        private List<ProductCatalogGroupCount> SecurityFilterForProductCatalogGroupCount(IList<ProductCatalogGroupCount> productCatalogGroupCounts)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            var productCatalogGroupsWithAccess =
                securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(
                    ProductCatalogGroup.All().Where(x => !x.Deleted).ToList());

            return productCatalogGroupCounts.Where(x =>
                                                productCatalogGroupsWithAccess.Any(
                                                    y => y.ProductCatalogGroupId == x.ProductCatalogGroupId &&
                                                         securityService.CanViewOrders(y))).ToList();
        }

        /// <summary>
        /// Returns midnight local time at the start of the window. ThisWeek steps back seven days,
        /// so with today included it spans eight calendar days.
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
                    // AddMonths clamps to the last day of the shorter month, so a day 31 maps to
                    // day 30 or earlier.
                    return DateTime.Now.Date.AddMonths(-1);

                case "ThisYear":
                    return DateTime.Now.Date.AddYears(-1);

                // Null, empty or unrecognised names all fall back to the ThisWeek window.
                default:
                    return DateTime.Now.Date.AddDays(-7);
            }
        }

        /// <summary>
        /// The date intervals that GetStartDate knows, as the widgets pass them in DateInterval.
        /// </summary>
        public IList<string> Get(IntervalsRequest request)
        {
            return new List<string> { "Today", "ThisWeek", "ThisMonth", "ThisYear" };
        }

        public IList<string> Get(OrderStatusesRequest request)
        {
            // Lists every status name in the repository; these are the names the Post handlers
            // match in OrderStatusNames.
            return ObjectFactory.Instance.Resolve<IRepository<OrderStatus>>().Select().Select(x => x.Name).ToList();
        }
    }
}
