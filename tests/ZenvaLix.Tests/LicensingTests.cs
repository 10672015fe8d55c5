/*
 * Checks that an unlicensed catalog query adds the Developer Edition banner to a visitor's
 * response but not to a loopback request's.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using Xunit;

namespace ZenvaLix.Tests
{
    [Collection("database")]
    public class LicensingTests
    {
        [Fact]
        public void Without_a_licence_a_visitor_gets_the_Developer_Edition_banner_and_a_local_request_does_not()
        {
            var visitor = new Request("/products");
            // The query is materialized before the visitor's body is read, so the banner is
            // expected once it has run.
            ProductCatalog.All().ToList();
            Assert.Contains("Zenvalix Developer Edition", visitor.ResponseBody);

            var local = new Request("/products", "127.0.0.1");
            ProductCatalog.All().ToList();
            Assert.DoesNotContain("Developer Edition", local.ResponseBody);
        }
    }
}
