/*
 * Answers two read-only questions about price groups: whether a non-deleted group with a given
 * Guid exists, and which groups a store can use, one page at a time. Each method builds
 * parameterised SQL and gets a new connection from the injected factory. It runs the query through
 * Dapper and disposes the connection before returning, so calls share no connection state.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class PriceGroupRepository : IPriceGroupRepository
    {
        private const string CATALOG_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalog]";
        private const string PRICE_GROUP_CATALOG_MAPPING_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalogPriceGroupRelation]";
        private const string PRICE_GROUP_TABLE_NAME = "[dbo].[zenvaLix_PriceGroup]";

        private readonly IDbConnectionFactory _dbConnectionFactory;

        public PriceGroupRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }

        /// <summary>
        /// Soft-deleted rows (Deleted = 1) are ignored, so a deleted price group reports false.
        /// </summary>
        public bool Exists(System.Guid priceGroupId, CancellationToken cancellationToken)
        {
            string sql = @"
                SELECT COUNT(1) FROM [dbo].[zenvaLix_PriceGroup]
                WHERE [Guid] = @priceGroupId
                    AND Deleted = 0";

            var param = new
            {
                priceGroupId = priceGroupId
            };

            using (IDbConnection connection = _dbConnectionFactory.GetConnection())
            {
                // Dapper converts the COUNT result to bool: 0 gives false, and any positive count,
                // including a Guid found on several rows, gives true.
                return connection.ExecuteScalar<bool>(new CommandDefinition(sql, param, flags: CommandFlags.Buffered,
                    cancellationToken: cancellationToken));
            }
        }

        /// <summary>
        /// The page number is zero-based, and pageSize caps how many groups are returned.
        /// </summary>
        public IReadOnlyCollection<PriceGroupDto> Get(int legacyStoreId, int page, int pageSize, CancellationToken cancellationToken)
        {
            // The WHERE test on pc turns the left joins into a filter, so only groups linked to a
            // non-deleted catalog of the store remain. DISTINCT folds a group linked to several
            // such catalogs into one row, and ORDER BY, which OFFSET/FETCH needs, keeps pages
            // stable by name.
            string sql = @"
                SELECT DISTINCT
                    pg.Guid, 
                    pg.Name 
                FROM [dbo].[zenvaLix_PriceGroup] AS pg
                LEFT JOIN [dbo].[zenvaLix_ProductCatalogPriceGroupRelation] AS pcpg
                    ON pcpg.PriceGroupId = pg.PriceGroupId
                LEFT JOIN [dbo].[zenvaLix_ProductCatalog] as pc
                    ON  pc.ProductCatalogGroupId = @legacyStoreId
                        AND pc.ProductCatalogId = pcpg.ProductCatalogId
                        AND pc.Deleted = 0
                WHERE  pg.Deleted = 0  
                       AND pc.ProductCatalogGroupId = @legacyStoreId
                ORDER BY pg.Name
                OFFSET @page ROWS FETCH NEXT @pageSize ROWS ONLY";

            // OFFSET counts rows to skip, so page 2 with pageSize 20 skips 40 rows and returns
            // rows 41 to 60.
            var param = new
            {
                page = page * pageSize,
                pageSize = pageSize,
                legacyStoreId = legacyStoreId
            };
            using (IDbConnection connection = _dbConnectionFactory.GetConnection())
            {
                return connection.Query<PriceGroupDto>(new CommandDefinition(sql, param, flags: CommandFlags.Buffered,
                    cancellationToken: cancellationToken)).ToArray();
            }
        }
    }
}
