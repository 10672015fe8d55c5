/*
 * Supplies the database connection string for an Umbraco 7 host by asking the base locator's
 * internal lookup for the entry named umbracoDbDSN.
 */
using System.Configuration;

namespace ZenvaLix.Umbraco7.Configuration
{
    public class ConnectionStringLocator : ZenvaLix.Infrastructure.Configuration.ConnectionStringLocator
    {
        public override string LocateConnectionString()
        {
            var connectionString = LocateConnectionStringInternal("umbracoDbDSN");
            // Null and empty both count as not found, so a blank configured entry fails with a
            // ConfigurationException.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ConfigurationException("Unable to locate a connection string in connection strings element called 'Zenvalix' or 'umbracoDbDSN' and connection string configured in CommerceConfiguration does not seem to be valid");
            }
            return connectionString;
        }
    }
}
