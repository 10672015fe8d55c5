/*
 * Installs the ZenvaLix database: it finds a connection string, drops any datalayer key, and
 * passes it to DbInstaller together with the migrations from the install folder and an Umbraco
 * logger.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Installer;
using System.Data.Common;
using System.Web.Hosting;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    internal class DatabaseInstaller
    {
        public void InstallDb(XDocument umbracoConfig)
        {
            // Sources are tried in order until one is non-blank: the commerce runtimeConfiguration
            // in the given config, the umbracoDbDSN app setting, the umbracoDbDSN connection
            // string, and then the first configured connection string.
            var connectionString = GetExistingZenvaLixConnectionString(umbracoConfig);

            //2.
            if (string.IsNullOrWhiteSpace(connectionString))
                connectionString = ConfigurationManager.AppSettings["umbracoDbDSN"];

            //3.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                var connSettings = ConfigurationManager.ConnectionStrings["umbracoDbDSN"];
                if (connSettings != null)
                    connectionString = connSettings.ConnectionString;
            }
            //4.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                // Index 0 is the first entry of the effective connectionStrings collection, which
                // also holds entries inherited from higher-level config files.
                var connSettings = ConfigurationManager.ConnectionStrings[0];
                if (connSettings != null)
                    connectionString = connSettings.ConnectionString;
            }
            
            var logger = new UmbracoInstallerLoggingService();

            var connectionstringWithoutDatalayerPart = RemoveDatalayerPartIfPresent(connectionString);

            var dbInstaller = new DbInstaller(connectionstringWithoutDatalayerPart,
                new MigrationLoader().GetDatabaseMigrations(HostingEnvironment.MapPath("~/umbraco/zenvalix/install/")), logger);

            dbInstaller.InstallDatabase();
        }

        /// <summary>
        /// Only a runtimeConfiguration that is a direct child of a commerce element counts, with
        /// both names in no namespace.
        /// </summary>
        private string GetExistingZenvaLixConnectionString(XDocument umbracoConfig)
        {
            //look for an existing zenvaLix connection string definition for this site.
            var runtimeConfigurationElement = umbracoConfig.Descendants().FirstOrDefault(x =>
                                                  x.Name == "runtimeConfiguration"
                                                  && x.Parent != null && x.Parent.Name == "commerce"
                );

            if (runtimeConfigurationElement == null)
                return null;

            var connectionStringAttribute = runtimeConfigurationElement.Attribute("connectionString");
            if (connectionStringAttribute == null)
                return null;

            // (auto) in any case, such as (AUTO), means no fixed string here, so the fallbacks
            // take over.
            if (connectionStringAttribute.Value.ToLower() == "(auto)")
                return null;

            return connectionStringAttribute.Value;
        }

        private string RemoveDatalayerPartIfPresent(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Key matching is case-insensitive and a missing key is no error; for example,
            // server=.;database=shop;datalayer=x keeps only server and database.
            builder.Remove("datalayer");
            return builder.ConnectionString;
        }
    }
}
