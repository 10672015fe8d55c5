/*
 * Hands out open connections: each Open call asks the locator for a connection string and builds a
 * new, already-open wrapper around it.
 */
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;
namespace ZenvaLix.SqlMultiReaderConnector.Implementations.Dapper
{
    public class SqlConnector : ISqlMultiReaderConnector
    {
        public SqlConnector(IConnectionStringLocator connectionStringLocator)
        {
            _connectionStringLocator = connectionStringLocator;
        }
        private IConnectionStringLocator _connectionStringLocator
        {
            get;
            set;
        }

        public ISqlMultireaderConnection Open()
        {
            // The caller owns the returned wrapper and must dispose it to close the connection.
            return new SqlConnectionWrapper(_connectionStringLocator.LocateConnectionString());
        }
    }
}
