/*
 * Hands out already-opened database connections built from one connection string, which is looked
 * up once at construction and reused for every call. Both the synchronous and asynchronous paths
 * create the connection through the Configuration factory and open it before returning it, so the
 * caller receives a live connection and is responsible for closing it.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Headless.Infrastructure
{
    public class DbConnectionFactory : IDbConnectionFactory
    {
        private readonly string _dbConnectionString;

        public DbConnectionFactory(IConnectionStringLocator locator)
        {
            // The locator is consulted only here, so this instance keeps using the string it got
            // at construction.
            _dbConnectionString = locator.LocateConnectionString();
        }

        public IDbConnection GetConnection()
        {
            // The global-qualified name is required because this class has the same name,
            // DbConnectionFactory, as the Configuration type it calls.
            var connection = global::ZenvaLix.Infrastructure.Configuration.DbConnectionFactory.Create(_dbConnectionString);
            connection.Open();
            return connection;
        }
        
        public Task<IDbConnection> GetConnectionAsync(CancellationToken token)
        {
            return GetDataConnection(_dbConnectionString, token); 
        }
        
        private static async Task<IDbConnection> GetDataConnection(string connectionString, CancellationToken token = default)
        {
            var conn = global::ZenvaLix.Infrastructure.Configuration.DbConnectionFactory.Create(connectionString);
            await conn.OpenAsync(token);
            return conn;
        }
    }
}
