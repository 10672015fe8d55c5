/*
 * Holds one SQL batch that selects a page of product catalog group ids into a temporary table and
 * then returns three result sets for those ids: the group rows with the guids of their definition,
 * email profile, currency and order number series; the guids of the group's catalogs; and user
 * defined field values with their culture codes. The temp table is dropped at the start and at the
 * end, so the batch can run again on the same connection.
 */
namespace ZenvaLix.Search.Fetchers.ProductCatalogGroups
{
    /// <summary>
    /// Each result set carries the group id as Id, so rows from the later sets can be matched back
    /// to their group from the first.
    /// </summary>
    public class ProductCatalogGroupsQuery
    {
        public const string Query = @"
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
    }
}
