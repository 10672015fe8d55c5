using System.Configuration;

namespace ZenvaLix.Infrastructure.Configuration
{
    public abstract class ConnectionStringLocator : IConnectionStringLocator
    {
        public abstract string LocateConnectionString();

        [Components.Windsor.Mandatory]//this is used instead of connectionstring because it may also have value auto
        public virtual string ConnectionString { get; set; }

        /// <summary>
        /// Priority: a "zenvaLix" connection string always wins; then, if ConnectionString is
        /// "(auto)", the named connection string; then ConnectionString itself if it looks like
        /// one; otherwise empty.
        /// </summary>
        protected virtual string LocateConnectionStringInternal(string connectionStringName)
        {
            ConnectionStringSettings connectionString = ConfigurationManager.ConnectionStrings["zenvaLix"];
            if (connectionString != null)
                return connectionString.ConnectionString;

            // ConnectionString is mandatory; a null value would throw here.
            if (ConnectionString.ToLower() == "(auto)" && !string.IsNullOrEmpty(connectionStringName))
            {
                ConnectionStringSettings connectionStringByName = ConfigurationManager.ConnectionStrings[connectionStringName];
                if (connectionStringByName != null)
                    return connectionStringByName.ConnectionString;
            }
            
            if (IsActualConnectionString(ConnectionString))
                return ConnectionString;
            
            return string.Empty;
        }

        /// <summary>
        /// Decides by whether the text contains "user id=", "database=" or "data source=" in any
        /// case; anything else, such as "(auto)", counts as not a connection string.
        /// </summary>
        protected virtual bool IsActualConnectionString(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return false;

            if (connectionString.ToLower().Contains("user id="))
                return true;

            if (connectionString.ToLower().Contains("database="))
                return true;

            if (connectionString.ToLower().Contains("data source="))
                return true;

            return false;
        }
    }
}
