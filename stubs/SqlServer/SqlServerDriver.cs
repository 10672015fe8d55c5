// Stand-in for NHibernate's SQL Server driver: MySqlConnector's driver on the stand-in's connections and commands, so
// that the program's native T-SQL queries run on MariaDB.
using System.Data.Common;
using NHibernate.Driver.MySqlConnector;

namespace SqlServer
{
    public class SqlServerDriver : MySqlConnectorDriver
    {
        public override DbConnection CreateConnection() => new SqlServerConnection();

        public override DbCommand CreateCommand() => new SqlServerCommand();
    }
}
