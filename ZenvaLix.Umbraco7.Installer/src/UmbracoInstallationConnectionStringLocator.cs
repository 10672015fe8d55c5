/*
 * Resolves the Umbraco connection string through the base locator under the name umbracoDbDSN. It
 * throws ConfigurationException when that lookup returns null or an empty string, so callers never
 * receive an empty value.
 */
using System.Configuration;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer
{
    public class UmbracoInstallationConnectionStringLocator : InstallationConnectionStringLocator
    {
        public override string LocateConnectionString()
        {
            var connectionString = LocateConnectionStringInternal("umbracoDbDSN");
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ConfigurationException("Unable to locate a connection string in connection strings element called 'Zenvalix' or 'umbracoDbDSN' and connection string configured in CommerceConfiguration does not seem to be valid");
            }

            return connectionString;
        }
    }
}
