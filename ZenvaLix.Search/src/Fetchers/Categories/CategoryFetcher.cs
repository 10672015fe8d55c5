/*
 * Reads categories from SQL in pages and expands each one into a Category per configured culture.
 * InBatches runs one multi-statement query per page. The query first fills a temp table with that
 * page's category ids: either the given ids, or, when none are given, every displayed and
 * undeleted category. It then returns base rows, product links, child categories, descriptions and
 * user-defined fields as five result sets, which are read in that order and joined in memory
 * through lookups keyed by category id. Culture-neutral data is set once on the shared category,
 * and each culture then gets a deep clone with its own text, fields and slug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Dapper;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Fetchers.Categories;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;
using ZenvaLix.SqlMultiReaderConnector.Extensions;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;
using ZenvaLix.Search.Extensions;
namespace ZenvaLix.Search.Fetchers.Categories {
    
    /// <summary>
    /// Implements IFetcher&lt;Category&gt; by combining the query results with image, language and
    /// slug services.
    /// </summary>
    public class CategoryFetcher : IFetcher<Category> {

        private readonly IImageService _imageService;
        private readonly ILanguageService _languageService;
        private readonly ISqlMultiReaderConnector _sqlMultiReaderConnector;
        private readonly ISlugService _slugService;

        public CategoryFetcher(IImageService imageService, ISqlMultiReaderConnector sqlMultiReaderConnector, ZenvaLix.Infrastructure.Globalization.ILanguageService languageService, ISlugService slugService) {
            _imageService = imageService;
            _sqlMultiReaderConnector = sqlMultiReaderConnector;
            _languageService = languageService;
            _slugService = slugService;
        }

        /// <summary>
        /// Lazy iterator. Each yielded item is one page: a list with one culture-to-Category
        /// dictionary per category. A null or empty ids argument selects all displayed, undeleted
        /// categories.
        /// </summary>
        public IEnumerable<IEnumerable<IDictionary<CultureInfo, Category>>> InBatches(IEnumerable<Guid> ids = null, uint batchSize = 300) {
            int pageNumber = 0;
            // The Select is deferred, so the culture mapping is re-enumerated each time a
            // category's dictionary is built.
            var allCultures = _languageService.GetAllLanguages().Select(language => CultureInfo.GetCultureInfo(language.CultureCode));

            // Declared outside the loop so the while condition can test the last page read.
            IEnumerable<FetchCategory> categories;

            do {
                // Each page opens its own connection. Because the yield happens inside this using
                // block, the connection stays open while the caller handles the batch, and it is
                // disposed only when iteration resumes or stops.
                using (var connection = _sqlMultiReaderConnector.Open()) {
                    // @formatter:off
                    var queryString = @"
			DROP TABLE IF EXISTS #tempTable;
			
            SELECT
                CategoryId,
                Guid
            INTO #tempTable
            FROM (
                SELECT 
                    c.CategoryId,
                    c.Guid,
                    Row_number() OVER (ORDER BY c.CategoryId) AS __sort_row
                FROM Zenvalix_Category c
                INNER JOIN @ids i on i.Guid = c.Guid -- a table of ids is provided
                UNION            
                SELECT 
                    c.CategoryId,
                    c.Guid,
                    Row_number() OVER (ORDER BY c.CategoryId) AS __sort_row
                FROM Zenvalix_Category c
                WHERE (c.DisplayOnSite = 1 AND c.Deleted = 0 AND (SELECT COUNT(*) FROM @ids) = 0) -- when all rows are being indexed
            ) AS query
            WHERE query.__sort_row > -1
            ORDER BY query.__sort_row
            OFFSET @pageNumber * @batchSize ROWS
            FETCH NEXT @batchSize ROWS ONLY;

			-- Categories (base)
            SELECT
				c.CategoryId AS Id,
                c.*,
                c.DisplayOnSite AS Display,
                d.Guid AS Definition,
                c2.Guid AS ParentCategory,
                pc.Guid AS ProductCatalog
            FROM Zenvalix_Category c
                LEFT JOIN Zenvalix_Definition d ON d.DefinitionId = c.DefinitionId
                LEFT JOIN Zenvalix_Category c2 ON c2.CategoryId = c.ParentCategoryId
                JOIN Zenvalix_ProductCatalog pc ON pc.ProductCatalogId = c.ProductCatalogId
            WHERE c.CategoryId IN (SELECT CategoryId FROM #tempTable);

			-- Products
            SELECT
                c.CategoryId AS Id,
                c.Guid AS Category,
                cpr.Guid AS Product,
                cpr.ProductId
            FROM Zenvalix_Category c 
                JOIN Zenvalix_CategoryProductRelation cpr ON cpr.CategoryId = c.CategoryId
            WHERE c.CategoryId IN (SELECT CategoryId FROM #tempTable);
            
            -- Categories
            SELECT
                cc.ParentCategoryId,
                cc.Guid AS Category
            FROM Zenvalix_Category cc
            WHERE cc.ParentCategoryId IN (
                SELECT c.CategoryId
                FROM Zenvalix_Category c
                WHERE c.CategoryId IN (Select CategoryId FROM #tempTable)
            );

			-- CategoryDescriptions
            SELECT
                CategoryId AS Id,
                DisplayName,
                Description,
                CultureCode
            FROM Zenvalix_CategoryDescription
            WHERE CategoryId IN (SELECT CategoryId FROM #tempTable);
            
            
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
                c.CategoryId AS Id,
                df.Name AS FieldName,
                cp.Value AS PropertyValue,
                cp.CultureCode
            FROM Zenvalix_DefinitionField df
                LEFT JOIN Zenvalix_CategoryProperty cp ON cp.DefinitionFieldId = df.DefinitionFieldId
                JOIN Zenvalix_Category c ON c.CategoryId = cp.CategoryId
            WHERE cp.CategoryId IN (SELECT CategoryId FROM #tempTable)
            	AND df.Deleted = 0
				AND (
					df.DefinitionId = c.DefinitionId
					OR df.DefinitionId IN (
						SELECT apd.ParentDefinitionId
						FROM AllParentDefinitions apd 
						WHERE apd.DefinitionId = c.DefinitionId
					)
				);

            DROP TABLE #tempTable;";
                    // @formatter:on

                    var multiReader = connection.QueryMultiple(queryString, new { ids = (ids ?? new Guid[0]).AsTableParameter(), batchSize = (int)batchSize, pageNumber = pageNumber++ });
                    // Result sets must be read in the same order as the SELECTs. ToList
                    // materializes the page because the loop condition checks it again.
                    categories = multiReader.ReadNext<FetchCategory>().ToList();
                    var productCategoryLookup = multiReader.ReadNext<dynamic>().ToLookup(x => x.Id);
                    // Keyed by ParentCategoryId, so looking up this category's id returns its
                    // direct children.
                    var childCategoriesLookup = multiReader.ReadNext<dynamic>().ToLookup(x => x.ParentCategoryId);
                    // Tuple compares by value, so the new tuple built for each lookup matches
                    // these keys when the id and culture code strings are equal.
                    var descriptionLookup = multiReader.ReadNext<dynamic>().ToLookup(x => new Tuple<int, string>(x.Id, x.CultureCode));
                    // Holds both culture-neutral rows (CultureCode null) and culture-specific rows
                    // for each category.
                    var userDefinedFieldsLookup = multiReader.ReadNext<dynamic>().ToLookup(x => x.Id);

                    var result = categories.Select(category => {
                            // Resolved once, before cloning, so every culture copy shares the same
                            // image URL.
                            category.ImageMediaUrl = _imageService.GetImage(category.ImageMediaId).Url;
                            int id = category.Id;

                            // A missing key in a lookup yields an empty sequence, so a category
                            // with no products gets an empty list rather than null.
                            category.Products = productCategoryLookup[id].Select(x => {
                                return (Guid)x.Product;
                            }).ToList();

                            category.Categories = childCategoriesLookup[id].Select(x => {
                                return (Guid)x.Category;
                            }).ToList();

                            // Neutral fields go on the shared category before cloning, so each
                            // localized clone inherits them.
                            var fields = userDefinedFieldsLookup[id].Where(x => x.CultureCode == null).ToList();

                            PopulateEntityWithUserDefinedFields(category, fields);

                            // One entry per configured culture, even when that culture has no
                            // description row.
                            return allCultures.ToDictionary(culture => culture, culture => {
                                Category localizedCategory = category.DeepClone();

                                // Matching relies on culture.Name equalling the stored CultureCode
                                // exactly.
                                var descriptions = descriptionLookup[new Tuple<int, string>(id, culture.Name)].ToList();

                                // SingleOrDefault leaves the value null when no row exists and
                                // throws if two rows share an id and culture.
                                localizedCategory.DisplayName = descriptions.Select(x => x.DisplayName).SingleOrDefault();
                                localizedCategory.Description = descriptions.Select(x => x.Description).SingleOrDefault();

                                // Applied after the neutral fields, so a localized value with the
                                // same field name overwrites the neutral one for this culture
                                // only.
                                var localizedFields = userDefinedFieldsLookup[id].Where(x => x.CultureCode == culture.Name).ToList();
                                PopulateEntityWithUserDefinedFields(localizedCategory, localizedFields);

                                // Generated last so the slug sees the localized name and fields.
                                localizedCategory.Slug = _slugService.GenerateSlug(localizedCategory);

                                return localizedCategory;
                            });
                        }
                    ).ToList();

                    // An empty page is not yielded. The loop then ends at the condition below.
                    if (result.Any()) {
                        yield return result;
                    }
                }
            } while (categories.Any());
        }

        /// <summary>
        /// Writes each row into the entity through its indexer, keyed by field name. When names
        /// repeat, the later row wins.
        /// </summary>
        void PopulateEntityWithUserDefinedFields(dynamic entity, IList<dynamic> fields) {
            if (fields.Any()) {
                foreach (var field in fields) {
                    entity[field.FieldName] = field.PropertyValue;
                }
            }
        }
    }
}
