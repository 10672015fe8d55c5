/*
 * Checks currency conversion end to end. One test sums today's orders in two currencies through
 * the metrics endpoint. The other asks the exchange-rate service for an unknown code, then for a
 * pair that has a stored rate. TodaysRevenueIn is the shared read of the metrics, and entities are
 * saved after a new Request for "/".
 */
using System;
using System.Net;
using Newtonsoft.Json.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;
using ZenvaLix.Transactions;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// Currency conversion on the exchange-rate API's replacement (stubs/ExchangeRateApi, rates.txt: 1 EUR = 7.4604 DKK),
    /// which "./start database" brings up on the address of the tests' setting.
    /// </summary>
    [Collection("database")]
    public class CurrencyConversionTests
    {
        private static decimal TodaysRevenueIn(Currency currency)
        {
            // The currency's Guid ends the metrics path and the call is made as admin. Any status
            // but 200 fails the test before the JSON field todaysRevenueAmountInDefaultCurrency is
            // read.
            var response = SystemHttpTests.Get("/Zenvalixapi/v2/metrics/1/" + currency.Guid, "admin");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (decimal)JObject.Parse(response.Content.ReadAsStringAsync().Result)["todaysRevenueAmountInDefaultCurrency"];
        }

        [Fact]
        public void The_metrics_give_today_s_revenue_of_orders_in_two_currencies_at_the_rates_the_start_fetched()
        {
            var shop = Shop.Create("Rates");
            // A DKK currency already saved by an earlier test or run is reused, so no second one
            // is made. It is saved before the Initialize pipeline runs.
            var krone = Currency.SingleOrDefault(x => x.ISOCode == "DKK") ?? new Currency { ISOCode = "DKK" };
            krone.Save();
            PipelineFactory.Create<InitializeArgs>("Initialize").Execute(new InitializeArgs());
            // Revenue already counted today, such as other tests' orders, is the baseline, so only
            // this test's two orders are compared.
            var before = TodaysRevenueIn(shop.Currency);

            new Request("/");
            foreach (var (currency, total) in new[] { (shop.Currency, 100m), (krone, 746.04m) })
                new PurchaseOrder { OrderStatus = OrderStatus.Get((int)OrderStatusCode.CompletedOrder), BillingCurrency = currency, ProductCatalogGroup = shop.Store, OrderTotal = total, CompletedDate = DateTime.Now }.Save();

            // Worked: 746.04 DKK / 7.4604 = 100, and the 100 order in the shop's currency adds 100
            // more, so 200 in all.
            Assert.Equal(before + 200m, TodaysRevenueIn(shop.Currency));
        }

        [Fact]
        public void An_unknown_code_gets_the_API_s_error_which_is_logged_and_keeps_the_pair_s_stored_rate_or_leaves_amounts_unconverted()
        {
            new Request("/");
            using (var log = new Log())
            {
                // For XXX the API answers BadRequest. The log gets both the status and the API's
                // message, and with no stored pair the rate is 1, so amounts stay as they are.
                Assert.Equal(1m, ObjectFactory.Instance.Resolve<ICurrencyExchangeRateService>().GetRateBetween("EUR", "XXX"));
                Assert.Contains("BadRequest", log.Text);
                Assert.Contains("Symbols 'XXX' are invalid.", log.Text);
            }
            var euro = Currency.SingleOrDefault(x => x.ISOCode == "EUR") ?? new Currency { ISOCode = "EUR" };
            euro.Save();
            var unknown = new Currency { ISOCode = "XXY" };
            unknown.Save();
            // A stored EUR-to-XXY rate of 2.5 is what the service gives for that pair, in place of
            // the 1 above.
            new CurrencyExchangeRate { FromCurrency = euro, ToCurrency = unknown, Rate = 2.5m }.Save();
            Assert.Equal(2.5m, ObjectFactory.Instance.Resolve<ICurrencyExchangeRateService>().GetRateBetween("EUR", "XXY"));
        }
    }
}
