/*
 * Supplies the database connection string by asking the inherited lookup for the entry named
 * "umbracoDbDSN". When that lookup yields null or empty it throws a ConfigurationException, so
 * callers never receive a blank string.
 */
using System.Configuration;

namespace ZenvaLix.Umbraco7.Configuration
{
    public class ConnectionStringLocator : ZenvaLix.Infrastructure.Configuration.ConnectionStringLocator
    {
        public override string LocateConnectionString()
        {
            var connectionString = LocateConnectionStringInternal("umbracoDbDSN");

            // Null and empty both count as missing.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ConfigurationException(
                    "Unable to locate a connection string in connection strings element called 'zenvaLix' " +
                    "or 'umbracoDbDSN' and connection string configured in CommerceConfiguration does not seem to be valid");    
            }
            
            return connectionString;
        }
    }
}
