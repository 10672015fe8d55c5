/*
 * Checks that a currency with a given ISO code is known and not deleted. Each call opens a factory
 * connection and reads a parameterised COUNT(1) as a bool.
 */
using System.Data;
using System.Threading;
using Dapper;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class CurrencyRepository : ICurrencyRepository
    {

        #region constants
        private const string CURRENCY_TABLE_NAME = "[dbo].[zenvaLix_Currency]";
        #endregion
        private readonly IDbConnectionFactory _dbConnectionFactory;

        public CurrencyRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// The database compares isoCode, so whether case matters follows the column's collation. A
        /// deleted currency and an unknown code both return false.
        /// </summary>
        public bool Exists(string isoCode, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {CURRENCY_TABLE_NAME}
                WHERE ISOCode = @isoCode
                    AND Deleted = 0";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { isoCode }, cancellationToken: cancellationToken));
            }
        }
    }
}
