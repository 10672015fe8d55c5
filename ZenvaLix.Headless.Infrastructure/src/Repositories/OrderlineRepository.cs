/*
 * Checks whether an order line with a given Guid exists. Each call opens a factory connection and
 * converts a parameterised COUNT(1) to bool.
 */
using Dapper;
using System;
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class OrderlineRepository : IOrderlineRepository
    {

        #region constants
        private const string ORDERLINE_TABLE_NAME = "[dbo].[zenvaLix_OrderLine]";
        #endregion
        private readonly IDbConnectionFactory _dbConnectionFactory;
        public OrderlineRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// The match uses the Guid alone, with no basket, store or Deleted condition, so a line on
        /// any order counts. Zero rows gives false.
        /// </summary>
        public bool Exists(Guid orderlineId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {ORDERLINE_TABLE_NAME}
                WHERE Guid = @orderlineId";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { orderlineId }, cancellationToken: cancellationToken));
            }
        }
    }
}
