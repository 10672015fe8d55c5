/*
 * Serves dashboard figures for the stores the current user may see: today's basket conversion
 * rate, today's revenue in one chosen currency, today's order count, and per-store revenue per
 * currency set beside the equally long period before it. Index resolves the currency's ISO code
 * and the visible stores, then passes the store guids to private helpers. Each helper runs a
 * dashboard query over its own time window and shapes the rows. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Analytics;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Transactions;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/metrics")]
    public class MetricsController : ApiController
    {
        /// <summary>
        /// from is the length in days of the per-store period; currencyGuid picks the currency that
        /// today's total is converted to.
        /// </summary>
        [Route("{from:int}/{currencyGuid:guid}")]
        [HttpGet]
        public IHttpActionResult Index([FromUri]int from, [FromUri]Guid currencyGuid)
        {
            var defaultCurrencyIsoCode = ObjectFactory.Instance.Resolve<IRepository<Currency>>()
                .Select(x => x.Guid == currencyGuid)
                .Select(x => x.ISOCode).FirstOrDefault();

            // An unknown currency ends the request with a 500 wrapping an ArgumentException,
            // before any store or revenue query runs.
            if (defaultCurrencyIsoCode == null)
                return InternalServerError(new ArgumentException($"The default currency '{currencyGuid}' does not exists."));

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var orderTotalRevenueQuery =
                ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();
            var stores = securityService.GetProductCatalogGroups().ToList();

            if (stores.Any())
            {
                var availableStoreGuids = stores.Select(x => x.Guid).ToList();
                var basketConversions = GetBasketConversionRateForToday(availableStoreGuids);

                var revenueForToday = GetRevenueForToday(orderTotalRevenueQuery, availableStoreGuids);
                var todaysRevenueInDefaultCurrency = GetTodayRevenueInDefaultCurrency(revenueForToday, defaultCurrencyIsoCode);

                var dashboardStoreRevenue = GetStoreRevenueStatistics(stores, from);

                // ordersCount adds OrdersCount over every row of today's window, across all stores
                // and currencies, with no conversion.
                return Json(new
                {
                    basketsConversion = basketConversions,
                    todaysRevenue = todaysRevenueInDefaultCurrency,
                    currencyIsoCode = defaultCurrencyIsoCode,
                    ordersCount = revenueForToday.Items.Sum(x => x.OrdersCount),
                    storeRevenue = dashboardStoreRevenue
                });
            }

            // With no visible stores no query runs, and the client still gets the same shape:
            // zeros, the ISO code and an empty store list.
            return Json(new
            {
                basketsConversion = 0,
                todaysRevenue = 0,
                currencyIsoCode = defaultCurrencyIsoCode,
                ordersCount = 0,
                storeRevenue = new List<DashboardStoreRevenue>()
            });
            
        }

        private List<DashboardStoreRevenue> GetStoreRevenueStatistics(IList<ProductCatalogGroup> availableStores, int from)
        {
            // Example with from = 7: the current window runs from now minus 7 days to now, and the
            // previous window runs from now minus 14 days to now minus 7 days. Both are from days
            // long and meet at fromDate.
            var fromDate = DateTime.Now.AddDays(from * -1);
            var toDate = DateTime.Now;

            var storeGuids = availableStores.Select(x => x.Guid).ToList();

            var orderTotalRevenueQueryResult = GetRevenue(fromDate, toDate, storeGuids);
            var orderTotalRevenueQueryResultLastPeriod =
                GetRevenue(fromDate.AddDays(from * -1), fromDate, storeGuids);

            var result = new List<DashboardStoreRevenue>();

            foreach (var availableStore in availableStores)
            {
                var storeRevenue = new DashboardStoreRevenue
                {
                    Name = availableStore.Name,
                };

                // A store with no rows in the current window still gets an entry, with an empty
                // Revenues list; a currency sold only in the previous window is not listed.
                foreach (var storeRevenueInCurrency in orderTotalRevenueQueryResult.Items.Where(x => x.StoreGuid == availableStore.Guid))
                {
                    storeRevenue.Revenues.Add(GetRevenueStatistic(storeRevenueInCurrency, orderTotalRevenueQueryResultLastPeriod));
                }

                result.Add(storeRevenue);
            }

            return result;
        }

        private DashboardStoreRevenue.Revenue GetRevenueStatistic(DashboardOverviewQueryResult.Item storeRevenueInCurrency, DashboardOverviewQueryResult orderTotalRevenueQueryResultLastPeriod)
        {
            // The previous-period row is matched by store name and currency guid. When no row
            // matches, RevenueLastPeriod is 0 and the percentage is 0.
            var item = orderTotalRevenueQueryResultLastPeriod.Items.FirstOrDefault(x => x.StoreName == storeRevenueInCurrency.StoreName && x.CurrencyGuid == storeRevenueInCurrency.CurrencyGuid);

            return new DashboardStoreRevenue.Revenue
            {
                OrdersCount = storeRevenueInCurrency.OrdersCount,
                Amount = storeRevenueInCurrency.Revenue,
                ISOCode = storeRevenueInCurrency.CurrencyISOCode,
                RevenueLastPeriod = item == null ? 0 : item.Revenue,
                DifferenceInPercentageLastPeriod = GetDifferenceInPercentage(item, storeRevenueInCurrency.Revenue)
            };
        }

        private DashboardOverviewQueryResult GetRevenue(DateTime fromDate, DateTime toDate, List<Guid> storeGuids)
        {
            var orderTotalRevenueQuery =
                ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();
            
            return orderTotalRevenueQuery.Execute(new DashboardOverviewQueryArgs
            {
                From = fromDate,
                To = toDate,
                StoreGuids = storeGuids

            });
        }

        /// <summary>
        /// The window runs from 24 hours before now to 24 hours after now, using the query instance
        /// that Index resolved.
        /// </summary>
        private DashboardOverviewQueryResult GetRevenueForToday(
            IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult> orderTotalRevenueQuery, List<Guid> storeGuids)
        {
            var now = DateTime.Now.AddDays(-1);

            return orderTotalRevenueQuery.Execute(new DashboardOverviewQueryArgs
            {
                From = now,
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            });
        }

        /// <summary>
        /// Uses the same window as GetRevenueForToday and returns the query's percentage unchanged.
        /// </summary>
        private int GetBasketConversionRateForToday(
            List<Guid> storeGuids)
        {
            var basketConversionQuery =
                ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, BasketConversionQueryResult>>();

            var now = DateTime.Now.AddDays(-1);

            var basketConversions =  basketConversionQuery.Execute(new DashboardOverviewQueryArgs
            {
                From = now,
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            });

            return basketConversions.BasketConversionRatePercent;
        }

        /// <summary>
        /// Rows already in the default currency are added as they are, and other rows go through
        /// the conversion service. Rounding is applied once to the final sum rather than to each
        /// row.
        /// </summary>
        private decimal GetTodayRevenueInDefaultCurrency(DashboardOverviewQueryResult result, string defaultCurrencyIsoCode)
        {
            var todaysRevenueSumInDefaultCurrency = 0m;
            var currencyConversionService = ObjectFactory.Instance.Resolve<ICurrencyConversionService>();
            var roundingService = ObjectFactory.Instance.Resolve<IRoundingService>();

            foreach (var item in result.Items)
            {
                if (item.CurrencyISOCode == defaultCurrencyIsoCode)
                {
                    todaysRevenueSumInDefaultCurrency += item.Revenue;
                } else
                {
                    todaysRevenueSumInDefaultCurrency += currencyConversionService.Convert(item.CurrencyISOCode,
                        defaultCurrencyIsoCode, item.Revenue);
                }

            }
            
            return roundingService.Round(todaysRevenueSumInDefaultCurrency);
        }

        /// <summary>
        /// Returns the change from previous-period revenue to now as a signed percentage with one
        /// decimal place. Example: with before 200 and now 150, delta is 50 and 50 / 200 * 100 =
        /// 25; since before is larger, the result is -25.0. With before 300 and now 400, the result
        /// is 33.3.
        /// </summary>
        private decimal GetDifferenceInPercentage(DashboardOverviewQueryResult.Item item, decimal now)
        {
            if (item == null)
                return 0;

            var before = item.Revenue;
            var delta = now > before ? now - before : before - now;

            // A zero previous revenue returns 0 instead of dividing by zero.
            if (delta == 0 || before == 0)
                return 0;

            var result = delta / before * 100;

            if (before > now)
                return Math.Round(result * -1, 1);

            return Math.Round(result, 1);
        }
    }
}
