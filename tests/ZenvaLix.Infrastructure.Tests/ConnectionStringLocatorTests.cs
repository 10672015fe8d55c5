/*
 * Checks the order in which the connection-string locator picks its result, using a subclass that
 * asks for the host's name, umbracoDbDSN. Locate wraps the entries in a connectionStrings element
 * and passes them to TestConfiguration.Run along with a setting, and the delegate returns what the
 * locator finds with that setting as its ConnectionString.
 */
using ZenvaLix.Infrastructure.Configuration;
using Xunit;

namespace ZenvaLix.Infrastructure.Tests
{
    /// <summary>Looks up the host's connection string by name, as the hosts' locators do.</summary>
    public class HostConnectionStringLocator : ConnectionStringLocator
    {
        public override string LocateConnectionString()
        {
            return LocateConnectionStringInternal("umbracoDbDSN");
        }
    }

    public class ConnectionStringLocatorTests
    {
        private const string Named = "<add name='umbracoDbDSN' connectionString='server=named;database=zenvalix' />";

        private static string Locate(string connectionStrings, string setting)
        {
            return TestConfiguration.Run("<connectionStrings>" + connectionStrings + "</connectionStrings>",
                given => new HostConnectionStringLocator { ConnectionString = given }.LocateConnectionString(), setting);
        }

        [Fact]
        public void Chooses_the_zenvaLix_connection_string_then_the_named_one_then_the_setting_itself()
        {
            // The zenvaLix entry wins over both the umbracoDbDSN entry and the explicit setting.
            Assert.Equal("server=own;database=zenvalix", Locate(Named + "<add name='zenvaLix' connectionString='server=own;database=zenvalix' />", "server=given;database=zenvalix"));
            // Without a zenvaLix entry, "(auto)" gives the umbracoDbDSN entry, while the explicit
            // setting on the next line comes back unchanged.
            Assert.Equal("server=named;database=zenvalix", Locate(Named, "(auto)"));
            Assert.Equal("server=given;database=zenvalix", Locate(Named, "server=given;database=zenvalix"));
            // With no entries, "(auto)" gives an empty string rather than null.
            Assert.Equal(string.Empty, Locate("", "(auto)"));
        }
    }
}
