/*
 * Checks whether a store, held as a row of the product catalog group table, exists and is not
 * soft-deleted, using one short-lived Dapper connection per call.
 */
using Dapper;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class StoreRepository : IStoreRepository
    {
        private const string STORE_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalogGroup]";
        private readonly IDbConnectionFactory _dbConnectionFactory;

        public StoreRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        public bool Exists(System.Guid storeId, CancellationToken cancellationToken)
        {
            string sql = @"
                SELECT COUNT(1) FROM [dbo].[zenvaLix_ProductCatalogGroup]
                WHERE [Guid] = @storeId
                    AND Deleted = 0";

            var param = new
            {
                storeId = storeId
            };

            using (IDbConnection connection = _dbConnectionFactory.GetConnection())
            {
                // COUNT(1) always returns a number, which Dapper maps to true above zero and false
                // at zero. For example, a store row with Deleted = 1 is not counted and yields
                // false.
                return connection.ExecuteScalar<bool>(new CommandDefinition(sql, param, flags: CommandFlags.Buffered,
                    cancellationToken: cancellationToken));
            }
        }
    }
}
