/*
 * Builds the dashboard metrics payload for the stores the current user may see. It reports today's
 * basket conversion rate, today's order count and revenue converted into a chosen currency, and
 * per-store, per-currency revenue for the last `from` days compared with the period before it.
 * Index looks up the currency ISO code first and fails with a 500 if none is found, then asks the
 * security service for product catalog groups; if there are none it returns zeroed values. Every
 * figure comes from an IQuery resolved from the object factory and run with a
 * DashboardOverviewQueryArgs time window and store list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using ZenvaLix.Search;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.Security;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Extensions;
using ZenvaLix.Transactions;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.Security.Analytics;

namespace ZenvaLix.SystemHttp.Controllers.v2
{
    [IsAuthenticated]
    [EnsureUserCulture]
    [RoutePrefix("Zenvalixapi/v2/metrics")]
    public class ZenvalixMetricsController : ApiController
    {
        [Route("{from:int}/{currencyGuid:guid}")]
        [HttpGet]
        public IHttpActionResult Index([FromUri]int from, [FromUri]Guid currencyGuid)
        {            
            var defaultCurrency = ObjectFactory.Instance.Resolve<IRepository<Currency>>()
                .Select(x => x.Guid == currencyGuid)
                .Select(x => x.ISOCode)
                .FirstOrDefault();
            
            // An unknown currency guid is reported as a server error wrapping an
            // ArgumentException.
            if(defaultCurrency == null)
            {
                return InternalServerError(new ArgumentException(String.Format("The default currency '{0}' does not exists.", currencyGuid)));                
            }

            var security = ObjectFactory.Instance.Resolve<ISecurityService>();
            var securityQueries = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();

            var productCatalogGroups = security.GetProductCatalogGroups().ToList();

            // The product catalog group guids serve as the store filter for every query below.
            if(productCatalogGroups.Any())
            {
                
                var storeGuids = productCatalogGroups
                    .Select(x => x.Guid).ToList();

                var todayConversionRate = GetBasketConversionRateForToday(storeGuids);
                var todayOrdersRevenue = GetRevenueForToday(securityQueries, storeGuids);                
                var todayRevenueInDefaultCurrency = GetTodayRevenueInDefaultCurrency(todayOrdersRevenue, defaultCurrency);
                var dashboardStoreRevenues = GetStoreRevenueStatistics(productCatalogGroups, from);

                // todaysOrdersCount sums OrdersCount across all items of today's result, so orders
                // in every currency and store are counted.
                return Json(new { orderConversionRate = todayConversionRate, todaysRevenueAmountInDefaultCurrency = todayRevenueInDefaultCurrency, defaultCurrency, todaysOrdersCount = todayOrdersRevenue.Items.Sum(x => x.OrdersCount), stores = dashboardStoreRevenues });
            }
            
            // Same shape as the populated response, with zeros and an empty store list, so callers
            // can read the fields without checking for their presence.
            return Json(new { orderConversionRate = 0, todaysRevenueAmountInDefaultCurrency = 0, defaultCurrency, todaysOrdersCount = 0, stores = new List<DashboardStoreRevenue>() }); 
        }

        /// <summary>
        /// With from = 7, the current period runs from seven days ago to now and the comparison
        /// period from fourteen to seven days ago. Each period is one query across all stores, and
        /// the results are split per store here. A store with no revenue items still appears, with
        /// an empty Revenues list.
        /// </summary>
        private List<DashboardStoreRevenue> GetStoreRevenueStatistics(IList<ProductCatalogGroup> availableStores, int from)
        {
            var fromDate = DateTime.Now.AddDays((from * -1));
            var toDate = DateTime.Now;

            var storeGuids = availableStores.Select(x => x.Guid)
                .ToList();

            var orderTotalRevenueQueryResult = GetRevenue(fromDate, toDate, storeGuids);
            var orderTotalRevenueQueryResultLastPeriod = GetRevenue(fromDate.AddDays(from * -1), fromDate, storeGuids);
            
            var dashboardStoreRevenues = new List<DashboardStoreRevenue>();

            foreach (var availableStore in availableStores)
            {
                var dashboardStoreRevenue = new DashboardStoreRevenue { Name = availableStore.Name };

                foreach (var storeRevenueInCurrency in orderTotalRevenueQueryResult.Items.Where(x => x.StoreGuid == availableStore.Guid))
                {
                    dashboardStoreRevenue.Revenues.Add(GetRevenueStatistic(storeRevenueInCurrency, orderTotalRevenueQueryResultLastPeriod));
                }

                dashboardStoreRevenues.Add(dashboardStoreRevenue);
            }

            return dashboardStoreRevenues;
        }

        private DashboardStoreRevenue.Revenue GetRevenueStatistic(DashboardOverviewQueryResult.Item storeRevenueInCurrency, DashboardOverviewQueryResult orderTotalRevenueQueryResultLastPeriod)
        {
            // Matches the previous-period row by store name and currency guid, not by store guid;
            // when none matches, last-period revenue and the percentage difference both become 0.
            var todayOrdersRevenue = orderTotalRevenueQueryResultLastPeriod.Items
                .FirstOrDefault(x => x.StoreName == storeRevenueInCurrency.StoreName && x.CurrencyGuid == storeRevenueInCurrency.CurrencyGuid);

            return new DashboardStoreRevenue.Revenue
                            {
                                OrdersCount = storeRevenueInCurrency.OrdersCount,
                                Amount = storeRevenueInCurrency.Revenue,
                                ISOCode = storeRevenueInCurrency.CurrencyISOCode,
                                RevenueLastPeriod = todayOrdersRevenue == null ? 0 : todayOrdersRevenue.Revenue,
                                DifferenceInPercentageLastPeriod = GetDifferenceInPercentage(todayOrdersRevenue, storeRevenueInCurrency.Revenue)
                            };
        }

        private DashboardOverviewQueryResult GetRevenue(DateTime fromDate, DateTime toDate, List<Guid> storeGuids)
        {
            var dashboardRevenueQuery = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult>>();

            var orderTotalRevenueQueryArgs = new DashboardOverviewQueryArgs
            {
                From = fromDate,
                To = toDate,
                StoreGuids = storeGuids
            };

            return dashboardRevenueQuery.Execute(orderTotalRevenueQueryArgs);
        }

        private DashboardOverviewQueryResult GetRevenueForToday(IQuery<DashboardOverviewQueryArgs, DashboardOverviewQueryResult> orderTotalRevenueQuery, List<Guid> storeGuids)
        {
            // The 'today' window spans from 24 hours before now to 24 hours after it, not the
            // calendar day; GetBasketConversionRateForToday uses the same window.
            var from = DateTime.Now.AddDays(-1);

            var orderTotalRevenueQueryArgs = new DashboardOverviewQueryArgs
            {
                From = from,
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            };

            return orderTotalRevenueQuery.Execute(orderTotalRevenueQueryArgs);
        }

        private int GetBasketConversionRateForToday(List<Guid> storeGuids)
        {
            var basketConversionRateQuery = ObjectFactory.Instance.Resolve<IQuery<DashboardOverviewQueryArgs, BasketConversionQueryResult>>();
            var from = DateTime.Now.AddDays(-1);

            var basketConversionRateQueryArgs = new DashboardOverviewQueryArgs
            {
                From = from,
                To = DateTime.Now.AddDays(1),
                StoreGuids = storeGuids
            };

            var basketConversionRateQueryResult = basketConversionRateQuery.Execute(basketConversionRateQueryArgs);

            return basketConversionRateQueryResult.BasketConversionRatePercent;
        }

        /// <summary>
        /// Adds revenue items already in the target currency as they are and converts the rest
        /// through the currency conversion service. Rounding is applied once to the total, not to
        /// each item. For example, 100 in the target currency plus an item the service converts to
        /// 12.345 gives 112.345 before rounding.
        /// </summary>
        private decimal GetTodayRevenueInDefaultCurrency(DashboardOverviewQueryResult result, string defaultCurrencyIsoCode)
        {
            var todayRevenueInDefaultCurrency = default(decimal);

            var convertCurrency = ObjectFactory.Instance.Resolve<ICurrencyConversionService>();
            var roundingService = ObjectFactory.Instance.Resolve<IRoundingService>();

            foreach (var item in result.Items)
            {
                if (item.CurrencyISOCode == defaultCurrencyIsoCode)
                {
                    todayRevenueInDefaultCurrency += item.Revenue;
                }
                else
                {
                    todayRevenueInDefaultCurrency += convertCurrency.Convert(item.CurrencyISOCode, defaultCurrencyIsoCode, item.Revenue);
                }
            }

            return roundingService.Round(todayRevenueInDefaultCurrency);
        }

        /// <summary>
        /// Returns the signed change from previous to now as a percentage rounded to one decimal
        /// place. For previous 200 and now 250, the difference of 50 gives 25.0; for previous 250
        /// and now 200, 50 / 250 * 100 gives -20.0. A missing item, equal values or a previous
        /// revenue of 0 all yield 0, which also avoids dividing by zero.
        /// </summary>
        private decimal GetDifferenceInPercentage(DashboardOverviewQueryResult.Item item, decimal now)
        {
            if (item == null)
                return 0;

            decimal previous = item.Revenue;

            decimal difference = now > previous ? now - previous : previous - now;
            if (difference == 0 || previous == 0)
            {
                return 0;
            }


            decimal diffInPercentage = difference / previous * 100;

            if (previous > now)
            {
                return Math.Round(diffInPercentage * -1, 1);
            }

            return Math.Round(diffInPercentage, 1);
        }
    }    

}
