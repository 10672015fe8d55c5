/*
 * Reads product catalogs for a store and price group one page at a time, attaches each catalog's
 * entity properties, and checks that a catalog exists and is not deleted. Get runs the paged
 * catalog query, then calls GetProperties with each returned row's DefinitionId. GetProperties
 * opens its own connection for each catalog while the connection in Get is still open. Every query
 * builds its SQL from the table constants and passes all values as Dapper parameters.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain.DTOs;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class CatalogRepository : ICatalogRepository
    {
        #region constants 
        private const string DEFINITION_FIELD_TABLE_NAME = "[dbo].[zenvaLix_DefinitionField]";
        private const string DEFINITION_TABLE_NAME = "[dbo].[zenvaLix_Definition]";

        private const string CATALOG_PROPERTIES_TABLE_NAME = "[dbo].[zenvaLix_EntityProperty]";
        private const string CATALOG_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalog]";

        private const string PRICE_GROUP_CATALOG_MAPPING_TABLE_NAME = "[dbo].[zenvaLix_ProductCatalogPriceGroupRelation]";
        private const string PRICE_GROUP_TABLE_NAME = "[dbo].[zenvaLix_PriceGroup]";
        #endregion

        private readonly IDbConnectionFactory _dbConnectionFactory;

        public CatalogRepository(IDbConnectionFactory dbConnectionFactory)
        {
            // A null factory fails here, at construction, rather than on the first query.
            _dbConnectionFactory = dbConnectionFactory ?? throw new ArgumentNullException(nameof(dbConnectionFactory));
        }

        /// <summary>
        /// page is zero-based and is turned into a row offset, with rows ordered by catalog name.
        /// The price group must match priceGroupId and not be deleted, and the catalog must belong
        /// to legacyStoreId and not be deleted.
        /// </summary>
        public IReadOnlyCollection<CatalogDto> Get(int legacyStoreId, Guid priceGroupId, int page, int pageSize, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT 
                    pc.Guid, 
                    pc.Name,
                    pc.DefinitionId
                FROM {PRICE_GROUP_TABLE_NAME} AS pg
                RIGHT JOIN {CATALOG_TABLE_NAME} as pc
                    ON pc.ProductCatalogGroupId = @legacyStoreId
                RIGHT JOIN {PRICE_GROUP_CATALOG_MAPPING_TABLE_NAME} AS pcpg
                    ON pcpg.ProductCatalogId = pc.ProductCatalogId
                WHERE pc.Deleted = 0
                    AND pg.Deleted = 0
                    AND pg.Guid = @priceGroupId
                ORDER BY pc.Name
                OFFSET @page ROWS FETCH NEXT @pageSize ROWS ONLY";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                // Example: page 2 with pageSize 20 sends OFFSET 40 and returns rows 41 to 60,
                // while page 0 starts at the first row. ToArray materialises the rows before the
                // connection is disposed.
                var catalogs = conn.Query<CatalogDto>(new CommandDefinition(query, new
                {
                    page = page * pageSize,
                    pageSize,
                    legacyStoreId,
                    priceGroupId,
                }, cancellationToken: cancellationToken)).ToArray();

                // Each catalog costs one more query, so a full page of 20 catalogs takes 21 round
                // trips.
                foreach (var catalog in catalogs)
                {

                    catalog.EntityProperties = GetProperties(catalog.DefinitionId);
                }

                return catalogs;
            }
        }

        /// <summary>
        /// Returns the property rows reached through the definition's fields, keeping only fields
        /// and definitions that are not deleted and ordering the rows by value. This query is sent
        /// without a cancellation token.
        /// </summary>
        private IReadOnlyCollection<EntityPropertyDto> GetProperties(int definitionId)
        {
            var query = $@"
                SELECT 
                    ep.EntityId,
                    ep.Value,
                    ep.Version,
                    ep.CultureCode
                FROM {CATALOG_PROPERTIES_TABLE_NAME} AS ep
                RIGHT JOIN {DEFINITION_FIELD_TABLE_NAME} as df
                    ON ep.DefinitionFieldId = df.DefinitionFieldId
                RIGHT JOIN {DEFINITION_TABLE_NAME} AS d
                    ON d.DefinitionId = df.DefinitionId
                WHERE df.Deleted = 0
                    AND d.Deleted = 0
                    AND d.DefinitionId = @definitionId
                ORDER BY ep.Value";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.Query<EntityPropertyDto>(new CommandDefinition(query, new
                {
                    definitionId
                })).ToArray();
            }
        }

        /// <summary>
        /// True when a catalog with this Guid exists and is not deleted, in any store; a deleted
        /// catalog counts as absent.
        /// </summary>
        public bool Exists(Guid catalogId, CancellationToken cancellationToken)
        {
            var query = $@"
                SELECT COUNT(1) FROM {CATALOG_TABLE_NAME}
                WHERE [Guid] = @catalogId
                    AND Deleted = 0";

            using (IDbConnection conn = _dbConnectionFactory.GetConnection())
            {
                return conn.ExecuteScalar<bool>(new CommandDefinition(query, new { catalogId }, cancellationToken: cancellationToken));
            }
        }
    }
}
