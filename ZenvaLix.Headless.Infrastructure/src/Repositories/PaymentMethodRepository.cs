/*
 * Checks that a payment method is offered by a store. It joins payment methods to the
 * store-to-method map and counts matches, using one factory connection per call.
 */
using Dapper;
using System;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;
namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class PaymentMethodRepository : IPaymentMethodRepository
    {

        #region constants
        private const string PAYMENT_METHOD_MAP_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalogGroupPaymentMethodMap]";
        private const string PAYMENT_METHOD_TABLE_NAME = "[dbo].[zenvaLix_PaymentMethod]";
        #endregion
        private readonly IDbConnectionFactory _dbConnectionFactory;
        public PaymentMethodRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// True when a method with this Guid is not deleted and the map links it to legacyStoreId,
        /// so a method mapped only to other stores returns false. Because the WHERE clause tests
        /// methods columns, map rows without a matching method drop out despite the RIGHT JOIN.
        /// </summary>
        public bool Exists(Guid paymentMethodId, int legacyStoreId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {PAYMENT_METHOD_TABLE_NAME} AS methods
                RIGHT JOIN {PAYMENT_METHOD_MAP_TABLE_NAME} AS maps 
                    ON maps.PaymentMethodId = methods.PaymentMethodId
                WHERE methods.Guid = @paymentMethodId 
                    AND maps.ProductCatalogGroupId = @legacyStoreId
                    AND methods.Deleted = 0";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { legacyStoreId, paymentMethodId }, cancellationToken: cancellationToken));
            }
        }
    }
}
