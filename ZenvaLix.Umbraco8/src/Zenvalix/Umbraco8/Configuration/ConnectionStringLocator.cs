/*
 * Overrides the base locator to read the connection string named umbracoDbDSN, and throws a
 * ConfigurationException rather than returning nothing.
 */
using ZenvaLix.Infrastructure.Configuration;
using System.Configuration;

namespace ZenvaLix.Umbraco8.Configuration
{
    public class ConnectionStringLocator : ZenvaLix.Infrastructure.Configuration.ConnectionStringLocator
    {
        public override string LocateConnectionString()
        {
            string connectionString = LocateConnectionStringInternal("umbracoDbDSN");

            // A null or empty lookup result is treated as missing, so callers never receive an
            // empty string.
            if (string.IsNullOrEmpty(connectionString))
                throw new ConfigurationException("Unable to locate a connection string in connection strings element called 'Zenvalix' or 'umbracoDbDSN' and connection string configured in CommerceConfiguration does not seem to be valid");

            return connectionString;
        }
    }
}
