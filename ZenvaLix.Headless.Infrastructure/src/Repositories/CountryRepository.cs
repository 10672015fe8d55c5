/*
 * Checks whether a country with a given Guid exists and is not deleted. Each call opens a factory
 * connection and reads a parameterised COUNT(1) as a bool.
 */
using System;
using System.Data;
using System.Threading;
using Dapper;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class CountryRepository : ICountryRepository
    {
        private const string COUNTRY_TABLE_NAME = "[dbo].[zenvaLix_Country]";
        private readonly IDbConnectionFactory _dbConnectionFactory;

        public CountryRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// Any count above zero gives true. Rows whose Deleted flag is not 0 are left out, so a
        /// removed country returns false.
        /// </summary>
        public bool Exists(Guid countryId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {COUNTRY_TABLE_NAME}
                WHERE [Guid] = @countryId
                    AND Deleted = 0";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { countryId }, cancellationToken: cancellationToken));
            }
        }
    }
}
