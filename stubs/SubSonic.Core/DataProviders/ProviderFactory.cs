// Stand-in for SubSonic 3's SubSonic.DataProviders.ProviderFactory: gives one provider per connection,
// from a named connection string of the application's configuration or from a string and provider name.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data.Common;
using System.Linq;

namespace SubSonic.DataProviders
{
    /// <summary>
    /// A named connection string is looked up without regard to case.
    /// </summary>
    public static class ProviderFactory
    {
        static readonly ConcurrentDictionary<string, IDataProvider> _providers = new ConcurrentDictionary<string, IDataProvider>();

        public static IDataProvider GetProvider(string connectionStringName)
        {
            var setting = ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>()
                .FirstOrDefault(c => string.Equals(c.Name, connectionStringName, StringComparison.OrdinalIgnoreCase));
            if (setting == null)
                throw new InvalidOperationException("There is no connection string named '" + connectionStringName + "' in the configuration");
            return GetProvider(setting.ConnectionString, setting.ProviderName);
        }

        public static IDataProvider GetProvider(string connectionString, string providerName)
        {
            return _providers.GetOrAdd((providerName ?? "") + "|" + connectionString,
                key => new DbDataProvider(connectionString, GetFactory(providerName)));
        }

        /// <summary>
        /// MySqlConnector serves an empty name and any name holding "MySql"; another name goes to the
        /// factories registered with ADO.NET.
        /// </summary>
        static DbProviderFactory GetFactory(string providerName)
        {
            if (string.IsNullOrEmpty(providerName) || providerName.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0)
                return MySqlConnector.MySqlConnectorFactory.Instance;
            return DbProviderFactories.GetFactory(providerName);
        }
    }
}
