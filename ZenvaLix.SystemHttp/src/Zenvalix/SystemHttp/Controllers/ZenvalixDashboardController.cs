/*
 * Serves dashboard data: the stores and currencies a user can pick, and a POST overview of
 * conversion rate, revenue and per-store figures. Overview first resolves the requested currency's
 * ISO code. If the security service grants any product catalog groups, it runs the overview query
 * for a window around now, converts and sums that revenue into the requested currency, and
 * compares per-store revenue for the requested period with the equal period before it. Queries and
 * services are resolved from ObjectFactory on each call, and the class keeps no state.
 */
namespace ZenvaLix.SystemHttp.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Web.Http;
    using global::ZenvaLix.Catalog.Models;
    using global::ZenvaLix.Dashboard.Models;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Runtime;
    using global::ZenvaLix.Security;
    using global::ZenvaLix.SystemHttp.Attributes;
    using global::ZenvaLix.SystemHttp.Models;
    using global::ZenvaLix.Transactions;
    using SecurityExtensions = global::ZenvaLix.Security.Analytics.SecurityExtensions;

    [RoutePrefix("zenvalixapi/dashboard")]
    [IsAuthenticated]
    public class ZenvalixDashboardController : ApiController
    {
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("availableStores")]
        public IHttpActionResult AvailableStores()
        {
            // Stores are the product catalog groups returned for the security service by the
            // default SecurityExtensions, and only their Guid and name are sent.
            var availableStores = global::ZenvaLix.Security.Default.SecurityExtensions.GetProductCatalogGroups(ObjectFactory.Instance.Resolve<ISecurityService>());
            return this.Json(availableStores.Select(x => new { 
                guid = x.Guid, 
                name = x.Name
            }));        
        }

        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("availableCurrencies")]
        public IHttpActionResult AvailableCurrencies()
        {
            var availableCurrencies = ObjectFactory.Instance.Resolve<IRepository<Currency>>()
                .Select(x => !x.Deleted)
                .Select(x => new { 
                    guid = x.Guid, 
                    isoCode = x.ISOCode
                }).ToList();
            return this.Json(availableCurrencies);        
        }

        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("overview")]
        public IHttpActionResult Overview(DashboardMetricsRequest request)
        {
            // Yields the ISO code of the currency whose Guid equals request.CurrencyGuid;
            // FirstOrDefault gives null when none matches.
            var defaultCurrencyIsoCode = ObjectFactory.Instance.Resolve<IRepository<Currency>>()
                .Select(x => x.Guid == request.CurrencyGuid)
                .Select(x => x.ISOCode)
                .FirstOrDefault();

            // An unknown currency is reported as 500 Internal Server Error carrying an
            // ArgumentException, not as 400.
            if (defaultCurrencyIsoCode == null)
            {
                return InternalServerError(new ArgumentException(string.Format("The default currency '{0}' does not exists.", request.CurrencyGuid)));
            }

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var orderTotalRevenueQuery = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();

            // Uses the analytics SecurityExtensions alias, a different class from the one
            // AvailableStores calls.
            var availableStores = SecurityExtensions.GetProductCatalogGroups(securityService).ToList();
            // With no accessible stores, no query runs, every figure is zero and stores is an
            // empty list.
            if (availableStores.Any())
            {
                var storeGuids = availableStores.Select(x => x.Guid).ToList();
                var todayConversionRate = GetBasketConversionRateForToday(storeGuids);
                var orderTotalRevenue = GetRevenueForToday(orderTotalRevenueQuery, storeGuids);
                var todayTotalRevenueAllStoresInDefaultCurrency = GetTodayRevenueInDefaultCurrency(orderTotalRevenue, defaultCurrencyIsoCode);
                var storeRevenueMetrics = GetStoreRevenueStatistics(request, availableStores);

                // ordersCount sums OrdersCount over every store and currency item of the same
                // result that todayOrderTotalRevenue converts into one currency.
                return Json(new
                {
                    conversionRate = todayConversionRate,
                    todayOrderTotalRevenue = todayTotalRevenueAllStoresInDefaultCurrency,
                    defaultCurrencyIso = defaultCurrencyIsoCode,
                    ordersCount = orderTotalRevenue.Items.Sum(x => x.OrdersCount),
                    stores = storeRevenueMetrics
                });
            }

            return Json(new
            {
                conversionRate = 0,
                todayOrderTotalRevenue = 0,
                defaultCurrencyIso = defaultCurrencyIsoCode,
                ordersCount = 0,
                stores = new List<DashboardStoreRevenue>()
            });
        }

        /// <summary>
        /// Builds one DashboardStoreRevenue per store, in availableStores order, holding one
        /// Revenue entry per item the period query returned for that store.
        /// </summary>
        private List<DashboardStoreRevenue> GetStoreRevenueStatistics(DashboardMetricsRequest request, IList<ProductCatalogGroup> availableStores)
        {
            // request.From is a count of days. With From = 7, the current period runs from 7 days
            // ago to now and the previous one from 14 to 7 days ago, so both spans have equal
            // length.
            var fromDate = DateTime.Now.AddDays(request.From*(-1));
            var toDate = DateTime.Now;
            
            var storeGuids = availableStores.Select(x => x.Guid).ToList();
            var periodRevenue = GetRevenue(fromDate, toDate, storeGuids);
            var previousPeriodRevenue = GetRevenue(fromDate.AddDays(request.From * (-1)), fromDate, storeGuids);

            var storeRevenues = new List<DashboardStoreRevenue>();
            foreach (var availableStore in availableStores)
            {
                var dashboardStoreRevenue = new DashboardStoreRevenue
                {
                    Name = availableStore.Name
                };

                // Items are matched to the store by Guid; a store with no items gets no Revenue
                // entries.
                foreach (var storeRevenueInCurrency in periodRevenue.Items.Where(x => x.StoreGuid == availableStore.Guid))
                {
                    dashboardStoreRevenue.Revenues.Add(GetRevenueStatistic(storeRevenueInCurrency, previousPeriodRevenue));
                }

                storeRevenues.Add(dashboardStoreRevenue);
            }
            
            return storeRevenues;
        }

        /// <summary>
        /// Pairs a current item with the previous-period item of the same store name and currency
        /// Guid. If there is none, RevenueLastPeriod and the percentage are both zero.
        /// </summary>
        private DashboardStoreRevenue.Revenue GetRevenueStatistic(DashboardOverviewQueryResult.Item storeRevenueInCurrency, DashboardOverviewQueryResult orderTotalRevenueQueryResultLastPeriod)
        {
            var revenueLastPeriodInCurrency = orderTotalRevenueQueryResultLastPeriod.Items
                .FirstOrDefault(x => x.StoreName == storeRevenueInCurrency.StoreName && x.CurrencyGuid == storeRevenueInCurrency.CurrencyGuid);

            return new DashboardStoreRevenue.Revenue
            {  
                OrdersCount = storeRevenueInCurrency.OrdersCount,
                Amount = storeRevenueInCurrency.Revenue,
                ISOCode = storeRevenueInCurrency.CurrencyISOCode,
                RevenueLastPeriod = revenueLastPeriodInCurrency == null ? decimal.Zero : revenueLastPeriodInCurrency.Revenue,
                DifferenceInPercentageLastPeriod = GetDifferenceInPercentage(revenueLastPeriodInCurrency, storeRevenueInCurrency.Revenue)
            };
        }

        /// <summary>
        /// Resolves its own query instance on each call and runs it for the given window and
        /// stores.
        /// </summary>
        private DashboardOverviewQueryResult GetRevenue(DateTime fromDate, DateTime toDate, List<Guid> storeGuids)
        {
            var orderTotalRevenueQuery = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();
            var orderTotalRevenueQueryResult = orderTotalRevenueQuery.Execute(new DashboardOverviewQueryArgs
            {
                From = fromDate,
                To = toDate,
                StoreGuids = storeGuids
            });
            return orderTotalRevenueQueryResult;
        }

        private DashboardOverviewQueryResult GetRevenueForToday(IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult> orderTotalRevenueQuery, List<Guid> storeGuids)
        {
            // The window runs from 24 hours before now to 24 hours after now, so it is not bounded
            // by calendar midnight.
            var orderTotalRevenueQueryResult = orderTotalRevenueQuery.Execute(new DashboardOverviewQueryArgs
            {
                From = DateTime.Now.AddDays(-1),
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            });
            return orderTotalRevenueQueryResult;
        }

        /// <summary>
        /// Returns the whole-number percentage the basket conversion query computes over the same
        /// window as GetRevenueForToday.
        /// </summary>
        private int GetBasketConversionRateForToday(List<Guid> storeGuids)
        {
            var basketConversionQueryable = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, BasketConversionQueryResult>>();
            var basketConversionQueryResult = basketConversionQueryable.Execute(new DashboardOverviewQueryArgs
            {
                From = DateTime.Now.AddDays(-1),
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            });
            return basketConversionQueryResult.BasketConversionRatePercent;
        }

        /// <summary>
        /// Items already in the target currency are added as they are, and the others go through
        /// the conversion service. Only the final total is rounded, not each converted item.
        /// </summary>
        private decimal GetTodayRevenueInDefaultCurrency(DashboardOverviewQueryResult result, string defaultCurrencyIsoCode)
        {
            var todayRevenueSumAllStoresInDefaultCurrency = 0m;

            var currencyConversionService = ObjectFactory.Instance.Resolve<ICurrencyConversionService>();
            var roundingService = ObjectFactory.Instance.Resolve<IRoundingService>();

            foreach (var item in result.Items)
            {
                if (item.CurrencyISOCode == defaultCurrencyIsoCode)
                {
                    todayRevenueSumAllStoresInDefaultCurrency += item.Revenue;
                } else
                {
                    todayRevenueSumAllStoresInDefaultCurrency += currencyConversionService.Convert(item.CurrencyISOCode, defaultCurrencyIsoCode, item.Revenue);
                }
            }

            return roundingService.Round(todayRevenueSumAllStoresInDefaultCurrency);
        }

        /// <summary>
        /// Gives the signed percentage change from the previous revenue to now, rounded to one
        /// decimal. With previous 200 and now 250, diff is 50 and 50 / 200 * 100 = 25.0. With now
        /// 150, the diff is the same but the result is negated to -25.0. A missing item, equal
        /// values or a previous revenue of zero give 0, which also avoids dividing by zero.
        /// </summary>
        private decimal GetDifferenceInPercentage(DashboardOverviewQueryResult.Item item, decimal now)
        {
            if (item == null)
            {
                return decimal.Zero;
            }

            decimal totalLastPeriod = item.Revenue;
            decimal diff = now > totalLastPeriod ? now - totalLastPeriod : totalLastPeriod - now;

            if (diff == decimal.Zero || totalLastPeriod == decimal.Zero)
            {
                return decimal.Zero;
            }

            decimal differenceInPercentage = ((diff / totalLastPeriod) * 100);

            if(totalLastPeriod > now)
            {
                // Math.Round without a mode rounds midpoints to even, so 12.25 becomes 12.2.
                return Math.Round(differenceInPercentage * decimal.MinusOne, 1);
            }

            return Math.Round(differenceInPercentage, 1);
        }
    }
}
