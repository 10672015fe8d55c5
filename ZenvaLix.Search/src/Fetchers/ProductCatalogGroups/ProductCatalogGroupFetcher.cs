/*
 * Streams product catalog groups for search in pages, and each page is read with one multi-result
 * SQL batch on its own connection. The batch writes the page's group ids into a temp table. It
 * then returns the base rows, the catalog links, and the user-defined field values that come from
 * each group's definition and all of its ancestor definitions. Each group gets its culture-neutral
 * fields first, then is deep-cloned once per configured language, and each clone gets that
 * culture's own fields. Paging stops when a page comes back empty.
 */
namespace ZenvaLix.Search.Fetchers.ProductCatalogGroups
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Search.Extensions;
    using ZenvaLix.Search.Models;
    using ZenvaLix.SqlMultiReaderConnector.Extensions;
    using ZenvaLix.SqlMultiReaderConnector.Interfaces;

    public class ProductCatalogGroupFetcher : IFetcher<ProductCatalogGroup>
    {
        private readonly ISqlMultiReaderConnector _sqlMultiReaderConnector;
        private readonly ILanguageService _languageService;

        public ProductCatalogGroupFetcher(ISqlMultiReaderConnector sqlMultiReaderConnector,
            ILanguageService languageService)
        {
            this._sqlMultiReaderConnector = sqlMultiReaderConnector;
            this._languageService = languageService;
        }

        /// <summary>
        /// This is a lazy iterator, so no query runs until the caller enumerates it. Each yielded
        /// batch holds one dictionary per group, keyed by culture. Null or empty ids select every
        /// non-deleted group, while supplied ids are matched without checking Deleted.
        /// </summary>
        public IEnumerable<IEnumerable<IDictionary<System.Globalization.CultureInfo, ZenvaLix.Search.Models.ProductCatalogGroup>>> InBatches(
            IEnumerable<Guid> ids = null, uint batchSize = 300)
        {
            // The page number is zero-based and post-incremented when the parameters are built, so
            // the first query uses page 0. Page 2 with the default size of 300 skips 600 rows.
            var pageNumber = 0;
            // The Select is deferred, so the culture mapping runs again each time ToDictionary
            // enumerates it, once per group.
            var allCultures = this._languageService.GetAllLanguages().Select(language => System.Globalization.CultureInfo.GetCultureInfo(language.CultureCode));
            // This is declared outside the loop so that the do-while condition can test the last
            // page read.
            IEnumerable<FetchProductCatalogGroup> productCatalogGroups = null;
            do
            {
                using (var connection = this._sqlMultiReaderConnector.Open())
                {
                    // Only one branch of the UNION yields rows: the join when @ids has entries, or
                    // the Deleted = 0 branch when @ids is empty. The recursive CTE pairs each
                    // definition with every ancestor, so fields inherited from parent definitions
                    // are included.
                    const string Query = @"
			DROP TABLE IF EXISTS #tempTable;
			
            SELECT
            	ProductCatalogGroupId,
            	Guid
            INTO #tempTable
            FROM (
            	SELECT
            		pcg.ProductCatalogGroupId,
            		pcg.Guid,
            		Row_number() OVER (ORDER BY pcg.ProductCatalogGroupId) AS __sort_row
            	FROM Zenvalix_ProductCatalogGroup pcg
            	INNER JOIN @ids i ON i.Guid = pcg.Guid -- when a table of ids is provided
            	UNION
            	SELECT
            		pcg.ProductCatalogGroupId,
            		pcg.Guid,
            		Row_number() OVER (ORDER BY pcg.ProductCatalogGroupId) AS __sort_row
            	FROM Zenvalix_ProductCatalogGroup pcg
            	WHERE Deleted = 0 AND (SELECT COUNT(*) FROM @ids) = 0 -- when all rows are being indexed
            ) AS query
            WHERE query.__sort_row > -1
            ORDER BY query.__sort_row
            OFFSET @pageNumber * @batchSize ROWS
            FETCH NEXT @batchSize ROWS ONLY;

			-- ProductCatalogGroups (base)
            SELECT
            	pcg.ProductCatalogGroupId AS Id,
            	pcg.*,
				d.Guid 		AS Definition,
				ep.Guid 	AS EmailProfile,
				c.Guid 		AS Currency,
				ons.Guid 	AS OrderNumberSeries
			FROM Zenvalix_ProductCatalogGroup pcg
				LEFT JOIN Zenvalix_Definition d ON d.DefinitionId = pcg.DefinitionId
				LEFT JOIN Zenvalix_EmailProfile ep ON ep.EmailProfileId = pcg.EmailProfileId 
				LEFT JOIN Zenvalix_Currency c ON c.CurrencyId = pcg.CurrencyId
				LEFT JOIN Zenvalix_OrderNumberSerie ons ON ons.OrderNumberId = pcg.OrderNumberId
			WHERE pcg.ProductCatalogGroupId IN (SELECT ProductCatalogGroupId FROM #tempTable);

			-- ProductCatalogs
			SELECT
				pcg.ProductCatalogGroupId AS Id,
				pcg.Guid AS ProductCatalog
			FROM Zenvalix_ProductCatalog pcg
			WHERE pcg.ProductCatalogGroupId IN (SELECT ProductCatalogGroupId FROM #tempTable);	
			
			
			-- User defined fields - both multilingual and non-multilingual
			 WITH AllParentDefinitions AS
            (
              SELECT
				DefinitionId,
				ParentDefinitionId
              FROM Zenvalix_DefinitionRelation 
              UNION ALL
              SELECT
				apd.DefinitionId,
				dr.ParentDefinitionId
              FROM AllParentDefinitions apd
                INNER JOIN Zenvalix_DefinitionRelation dr ON apd.ParentDefinitionId = dr.DefinitionId
            )
            SELECT
                pcg.ProductCatalogGroupId AS Id,
                df.Name AS FieldName,
                ep.Value AS PropertyValue,
                ep.CultureCode
            FROM Zenvalix_DefinitionField df
	            LEFT JOIN Zenvalix_EntityProperty ep ON ep.DefinitionFieldId = df.DefinitionFieldId
				LEFT JOIN Zenvalix_ProductCatalogGroup pcg ON pcg.Guid = ep.EntityId
            WHERE pcg.ProductCatalogGroupId IN (SELECT ProductCatalogGroupId FROM #tempTable)
            	AND df.Deleted = 0
				AND (
					df.DefinitionId = pcg.DefinitionId					
					OR df.DefinitionId IN (
						SELECT apd.ParentDefinitionId
						FROM AllParentDefinitions apd 
						WHERE apd.DefinitionId = pcg.DefinitionId
					)
				);

            DROP TABLE #tempTable;";

                    // A null id list becomes an empty table parameter, which selects the all-rows
                    // branch of the query.
                    var parameters = new
                    {
                        ids = (ids ?? new Guid[0]).AsTableParameter(),
                        batchSize = (int)batchSize,
                        pageNumber = pageNumber++
                    };

                    // The result sets must be read in the order the batch produces them: base
                    // rows, then catalogs, then fields.
                    var reader = connection.QueryMultiple(Query, parameters);

                    // This is materialized so that the loop condition does not enumerate the
                    // reader again.
                    productCatalogGroups = reader.ReadNext<FetchProductCatalogGroup>().ToList();

                    // A lookup returns an empty sequence for a missing key, so a group with no
                    // catalogs gets an empty list.
                    var productCatalogLookup =
                        reader.ReadNext<dynamic>().ToLookup(x => x.Id);
                    var userDefinedFieldsLookup =
                        reader.ReadNext<dynamic>().ToLookup(x => x.Id);

                    var productCatalogGroupBatch = productCatalogGroups.Select(productCatalogGroup =>
                    {
                        var id = productCatalogGroup.Id;
                            productCatalogGroup.ProductCatalogs = productCatalogLookup[id].Select(x => (Guid)x.ProductCatalog)
                                .ToList();
                            // Rows with a null CultureCode are culture-neutral. They are applied
                            // before cloning so that every culture's clone inherits them.
                            var userDefinedFields = userDefinedFieldsLookup[id].Where(x => x.CultureCode == null).ToList();

                            PopulateEntityWithUserDefinedFields(productCatalogGroup,userDefinedFields);

                            // If two languages resolve to the same culture, ToDictionary throws on
                            // the duplicate key.
                            return allCultures.ToDictionary<System.Globalization.CultureInfo, System.Globalization.CultureInfo, ZenvaLix.Search.Models.ProductCatalogGroup>(culture => culture, culture =>
                            {
                                // Each culture gets its own copy, so one culture's values cannot
                                // overwrite another's.
                                var productCatalogGroupClone = productCatalogGroup.DeepClone();

                                // The stored CultureCode is compared as an exact string against
                                // culture.Name.
                                var userDefinedFieldsPerCulture = userDefinedFieldsLookup[id].Where(x => x.CultureCode == culture.Name).ToList();

                                PopulateEntityWithUserDefinedFields(productCatalogGroupClone, userDefinedFieldsPerCulture);

                                return productCatalogGroupClone;
                            });
                    }).ToList();

                    // After a short page, one more query runs. It returns nothing, so nothing is
                    // yielded and the loop ends.
                    if (productCatalogGroupBatch.Any())
                    {
                        yield return productCatalogGroupBatch;
                    }

                }
            } while (productCatalogGroups.Any());
        }
        

        /// <summary>
        /// Fields are assigned through a runtime string indexer on the entity. Later values for the
        /// same name overwrite earlier ones, so culture-specific values replace the neutral ones on
        /// a clone.
        /// </summary>
        private void PopulateEntityWithUserDefinedFields(dynamic entity, IList<dynamic> fields)
        {
            if (fields.Any())
            {
                foreach (dynamic field in fields)
                {
                    entity[field.FieldName] = field.PropertyValue;
                }
            }
        }
    }
}
