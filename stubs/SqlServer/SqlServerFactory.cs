// Stand-in for SQL Server's ADO.NET provider: registered under system.data/DbProviderFactories and named by the app
// setting zenvaLix:DbProvider, it gives connections to MariaDB that run the program's T-SQL (see TSql).
using System.Data.Common;

namespace SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }
    }
}
