/*
 * Answers yes/no questions about a basket stored in the purchase-order table. Each method opens a
 * connection from the injected factory, runs a parameterised COUNT(1) and reads the count as a
 * bool.
 */
using Dapper;
using System;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class BasketRepository : IBasketRepository
    {

        #region constants
        /// <summary>
        /// Baskets and orders share this purchase-order table; here rows are found by BasketId.
        /// </summary>
        private const string BASKET_TABLE_NAME = "[dbo].[zenvaLix_PurchaseOrder]";
        #endregion
        private readonly IDbConnectionFactory _dbConnectionFactory;
        public BasketRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// True when any row has this basket id under the given store id, so a basket that belongs
        /// to another store counts as absent. Dapper turns a count of 0 into false and any other
        /// count into true.
        /// </summary>
        public bool Exists(Guid basketId, int legacyStoreId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {BASKET_TABLE_NAME}
                WHERE BasketId = @basketId AND ProductCatalogGroupId = @legacyStoreId";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { basketId, legacyStoreId }, cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// Uses the same match as Exists and also requires BillingAddressId to be set, so a missing
        /// basket and a basket without a billing address both give false.
        /// </summary>
        public bool HasBillingAddress(Guid basketId, int legacyStoreId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {BASKET_TABLE_NAME}
                WHERE BasketId = @basketId 
                    AND ProductCatalogGroupId = @legacyStoreId
                    AND BillingAddressId IS NOT NULL";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { basketId, legacyStoreId }, cancellationToken: cancellationToken));
            }
        }
    }
}
