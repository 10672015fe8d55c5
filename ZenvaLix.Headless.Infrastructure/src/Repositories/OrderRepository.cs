/*
 * Checks whether an order exists in a given store. It reads the purchase-order table through one
 * factory connection per call and converts a parameterised COUNT(1) to bool.
 */
using Dapper;
using System;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class OrderRepository : IOrderRepository
    {
        #region constants
        /// <summary>
        /// This is the same table the basket repository uses, but orders are matched here by
        /// OrderGuid rather than BasketId.
        /// </summary>
        private const string ORDER_TABLE_NAME = "[dbo].[zenvaLix_PurchaseOrder]";
        #endregion
        private readonly IDbConnectionFactory _dbConnectionFactory;
        public OrderRepository(
            IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// True only when both the order Guid and the store id match a row. No Deleted condition is
        /// applied.
        /// </summary>
        public bool Exists(Guid orderId, int legacyStoreId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {ORDER_TABLE_NAME}
                WHERE OrderGuid = @orderId AND ProductCatalogGroupId = @legacyStoreId";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { orderId, legacyStoreId }, cancellationToken: cancellationToken));
            }
        }
    }
}
