/*
 * Picks one page of category ids into a temporary table, then returns five result sets for just
 * those categories: base rows with their definition, parent and product catalog Guids; product
 * relations; child categories; culture-specific descriptions; and user-defined field values. The
 * page comes from the categories whose Guid is in @ids or, when @ids is empty, from every category
 * shown on the site and not deleted. Each result set filters on the temporary table, so the table
 * must be filled first; it is dropped at both ends of the batch.
 */
namespace ZenvaLix.Search.Fetchers.Categories
{
    public class CategoriesQuery
    {
        public const string Query = @"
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
    }
}
