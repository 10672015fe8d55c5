/*
 * Pages product catalogs out of SQL Server and turns each one into a dictionary of search
 * documents, one per language. Each pass of InBatches opens a connection and runs one SQL batch.
 * The batch puts one page of catalog ids into a temp table, then returns base rows, categories,
 * price groups, display names and user-defined fields for those ids. The code groups those child
 * rows by catalog id and merges them into each catalog. Fields without a culture are set on the
 * shared catalog before it is cloned per culture, and each clone then gets its own culture's name,
 * fields and slug.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;
using ZenvaLix.SqlMultiReaderConnector.Extensions;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.ProductCatalogs
{
	public class ProductCatalogFetcher : IFetcher<ProductCatalog>
	{
		private readonly ILanguageService _languageService;
		private readonly ISqlMultiReaderConnector _sqlMultiReaderConnector;
		private readonly ISlugService _slugService;

		public ProductCatalogFetcher(ISqlMultiReaderConnector sqlMultiReaderConnector, ILanguageService languageService, ISlugService slugService)
		{
			_sqlMultiReaderConnector = sqlMultiReaderConnector;
			_languageService = languageService;
			_slugService = slugService;
		}

		/// <summary>
		/// A lazy iterator: each page is queried only when the caller asks for the next batch. When
		/// ids is null or empty, the second SQL branch pages through catalogs that are not deleted
		/// and are shown on the web site. Otherwise only the first branch returns rows, matching
		/// the given Guids with no flag filter.
		/// </summary>
		public IEnumerable<IEnumerable<IDictionary<CultureInfo, ProductCatalog>>> InBatches(IEnumerable<Guid> ids = null, uint batchSize = 300)
		{
			var pageNumber = 0;
			// This is a deferred query, so it is enumerated again for every catalog passed to
			// ToDictionary below.
			var allCultures = _languageService.GetAllLanguages()
				.Select(language => CultureInfo.GetCultureInfo(language.CultureCode));
			IEnumerable<FetchProductCatalog> catalogs;
			do
			{
				using (var connection = _sqlMultiReaderConnector.Open())
				{
					var sql = @"
			DROP TABLE IF EXISTS #tempTable;

			SELECT
				ProductCatalogId,
				Guid
			INTO #tempTable
			FROM (
				SELECT 
					pc.ProductCatalogId,
					pc.Guid,
					Row_number() OVER (ORDER BY pc.ProductCatalogId) AS __sort_row
				FROM Zenvalix_ProductCatalog pc
                INNER JOIN @ids i on i.Guid = pc.Guid -- when a table of ids is provided
                UNION            
				SELECT 
					pc.ProductCatalogId,
					pc.Guid,
					Row_number() OVER (ORDER BY pc.ProductCatalogId) AS __sort_row
				FROM Zenvalix_ProductCatalog pc
                WHERE pc.Deleted = 0
                AND pc.DisplayOnWebSite = 1 AND (SELECT COUNT(*) FROM @ids) = 0 -- when all rows are being indexed
			) AS query
			WHERE query.__sort_row > -1
			ORDER BY query.__sort_row
			OFFSET @pageNumber * @batchSize ROWS
			FETCH NEXT @batchSize ROWS ONLY;

			-- ProductCatalogs (base)
			SELECT
				pc.ProductCatalogId AS Id,
				pc.*,
				pc.ShowPricesIncludingVAT AS ShowPricesIncludingTax,
				pg.Guid AS DefaultPriceGroup,
				d.Guid AS Definition
			FROM Zenvalix_ProductCatalog pc
				LEFT JOIN Zenvalix_Definition d ON d.DefinitionId = pc.DefinitionId
				LEFT JOIN Zenvalix_PriceGroup pg ON pg.PriceGroupId = pc.PriceGroupId
			WHERE pc.ProductCatalogId IN (SELECT ProductCatalogId FROM #tempTable);

			-- Categories
			SELECT
				pc.ProductCatalogId AS Id,
				pc.Guid AS ProductCatalog,
				c.Guid AS Category,
				c.CategoryId
			FROM Zenvalix_ProductCatalog pc
				JOIN Zenvalix_Category c ON c.ProductCatalogId = pc.ProductCatalogId
			WHERE pc.ProductCatalogId IN (SELECT ProductCatalogId FROM #tempTable);

			-- PriceGroups
			SELECT 
				pcpgr.ProductCatalogId AS Id,
				pcpgr.PriceGroupId,
				pg.Guid AS PriceGroup
			FROM Zenvalix_ProductCatalogPriceGroupRelation pcpgr
				JOIN Zenvalix_PriceGroup pg ON pg.PriceGroupId = pcpgr.PriceGroupId
			WHERE pcpgr.ProductCatalogId IN (SELECT ProductCatalogId FROM #tempTable);

			-- ProductCatalogDescriptions
			SELECT
				ProductCatalogId AS Id,
				DisplayName,
				CultureCode
			FROM Zenvalix_ProductCatalogDescription
			WHERE ProductCatalogId IN (SELECT ProductCatalogId FROM #tempTable);
			
			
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
                pc.ProductCatalogId AS Id,
                df.Name AS FieldName,
                ep.Value AS PropertyValue,
                ep.CultureCode
            FROM Zenvalix_DefinitionField df
				LEFT JOIN Zenvalix_EntityProperty ep ON ep.DefinitionFieldId = df.DefinitionFieldId
				LEFT JOIN Zenvalix_ProductCatalog pc ON pc.Guid = ep.EntityId
            WHERE pc.ProductCatalogId IN (SELECT ProductCatalogId FROM #tempTable)
            	AND df.Deleted = 0
				AND (
					df.DefinitionId = pc.DefinitionId
					OR df.DefinitionId IN (
						SELECT apd.ParentDefinitionId
						FROM AllParentDefinitions apd 
						WHERE apd.DefinitionId = pc.DefinitionId
					)
				);

			DROP TABLE #tempTable;";

					// pageNumber is post-incremented, so the first pass sends 0 and the second
					// sends 1. With the default batchSize of 300, that is OFFSET 0 and then OFFSET
					// 300 rows.
					var @params = new
					{
						ids = (ids ?? new Guid[0]).AsTableParameter(),
						batchSize = (int) batchSize,
						pageNumber = pageNumber++
					};

					// Results must be read in the order the SQL emits them. Filling and dropping
					// the temp table yields no result set, so the first read is the base catalog
					// rows.
					var multireader = connection.QueryMultiple(sql, @params);

					// The list is materialized so the loop condition can test it after the reader
					// is gone.
					catalogs = multireader.ReadNext<FetchProductCatalog>().ToList();

					var catalogCategoryLookup = multireader.ReadNext<dynamic>().ToLookup(x => x.Id);
					var catalogPriceGroupLookup = multireader.ReadNext<dynamic>().ToLookup(x => x.Id);
					// Names are keyed by both catalog id and culture code, so each culture's clone
					// finds only its own description rows.
					var descriptionLookup = multireader.ReadNext<dynamic>().ToLookup(x => Tuple.Create((int) x.Id, (string) x.CultureCode));
					var userDefinedFieldsLookup = multireader.ReadNext<dynamic>().ToLookup(x => x.Id);

					var results = catalogs.Select(productCatalog =>
					{
						var id = productCatalog.Id;

						productCatalog.Categories = catalogCategoryLookup[id].Select(x => (Guid) x.Category).ToList();
						productCatalog.PriceGroups = catalogPriceGroupLookup[id].Select(x => (Guid) x.PriceGroup).ToList();
						// A null CultureCode marks a field that applies to every culture. Setting
						// it before cloning lets each copy inherit it.
						var nonMultilingualUserDefinedFields = userDefinedFieldsLookup[id].Where(x => x.CultureCode == null).ToList();

						PopulateEntityWithUserDefinedFields(productCatalog, nonMultilingualUserDefinedFields);

						// Each language gets its own deep clone, so values set for one culture
						// never leak into another culture's document.
						return allCultures.ToDictionary<CultureInfo, CultureInfo, ProductCatalog>(culture => culture, culture =>
						{
							var productCatalogCopy = productCatalog.DeepClone();
							var descriptions = descriptionLookup[Tuple.Create(productCatalogCopy.Id, culture.Name)].ToList();

							// The result is null when the culture has no description.
							// SingleOrDefault throws if there are two rows for the same catalog
							// and culture.
							productCatalogCopy.DisplayName = descriptions.Select(x => x.DisplayName).SingleOrDefault();
							var multilingualUserDefinedFields = userDefinedFieldsLookup[id].Where(x => x.CultureCode == culture.Name).ToList();

							PopulateEntityWithUserDefinedFields(productCatalogCopy, multilingualUserDefinedFields);

							// The slug is made last, so it sees this culture's display name and
							// fields.
							productCatalogCopy.Slug = _slugService.GenerateSlug(productCatalogCopy);

							return productCatalogCopy;
						});
					}).ToList();

					// An empty page is not yielded. Because catalogs is then empty, the loop ends,
					// so every run finishes with one query that returns nothing.
					if (results.Any())
					{
						yield return results;
					}
				}
			} while (catalogs.Any());
		}

		private void PopulateEntityWithUserDefinedFields(dynamic entity, IList<dynamic> fields)
		{
			// Each field is written through the entity's indexer under its name, and the last
			// write wins. A culture-specific field therefore overwrites a non-multilingual field
			// of the same name on that culture's copy.
			if (fields.Any()) fields.ToList().ForEach(x => entity[x.FieldName] = x.PropertyValue);
		}
	}
}
