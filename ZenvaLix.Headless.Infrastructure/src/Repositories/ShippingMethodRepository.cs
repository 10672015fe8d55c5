/*
 * Checks whether a shipping method, found by its Guid, is offered in a given store by counting its
 * rows in the store-to-shipping-method map. Each call opens a connection from the injected factory
 * and disposes it when done.
 */
using Dapper;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class ShippingMethodRepository : IShippingMethodRepository
    {
        private const string SHIPPING_METHOD_STORE_MAP_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalogGroupShippingMethodMap]";
        private const string SHIPPING_METHOD_TABLE_NAME = "[dbo].[zenvaLix_ShippingMethod]";

        private readonly IDbConnectionFactory _dbConnectionFactory;

        public ShippingMethodRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        public bool Exists(System.Guid shippingMethodId, int legacyStoreId, CancellationToken cancellationToken)
        {
            // The query is written as a RIGHT JOIN, but the filter on s.[Guid] drops map rows that
            // have no matching method. Only methods that exist and are mapped to the store are
            // counted, so an unknown or unmapped method gives 0, which becomes false.
            string sql = @"
                SELECT COUNT(1) FROM [dbo].[zenvaLix_ShippingMethod] AS s
                RIGHT JOIN [dbo].[zenvaLix_ProductCatalogGroupShippingMethodMap] AS m
                    ON m.ShippingMethodId = s.ShippingMethodId
                WHERE s.[Guid] = @shippingMethodId
                    AND m.ProductCatalogGroupId = @legacyStoreId
                    AND Deleted = 0";

            var param = new
            {
                shippingMethodId = shippingMethodId,
                legacyStoreId = legacyStoreId
            };

            using (IDbConnection connection = _dbConnectionFactory.GetConnection())
            {
                return connection.ExecuteScalar<bool>(new CommandDefinition(sql, param, flags: CommandFlags.Buffered, 
                    cancellationToken: cancellationToken));
            }
        }
    }
}
