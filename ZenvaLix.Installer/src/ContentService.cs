using System.Configuration;
using System.Data.Common;

namespace ZenvaLix.Content
{
    /// <summary>
    /// The host's content database, as the installer gives ZenvaLix its connection string.
    /// </summary>
    public class ContentService
    {
        /// <summary>
        /// The host's connection string: the app setting umbracoDbDSN, else the connection string umbracoDbDSN, else the
        /// first connection string; without the host's own "datalayer" part.
        /// </summary>
        public string GetConnectionString()
        {
            var connectionString = ConfigurationManager.AppSettings["umbracoDbDSN"];
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                var settings = ConfigurationManager.ConnectionStrings["umbracoDbDSN"] ?? ConfigurationManager.ConnectionStrings[0];
                connectionString = settings.ConnectionString;
            }
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder.Remove("datalayer");
            return builder.ConnectionString;
        }
    }
}
