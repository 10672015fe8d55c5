/*
 * Holds one SQL Server batch that selects a page of product catalog keys and then reads each
 * related record set for just that page. The caller supplies @ids, @pageNumber and @batchSize.
 * Every later select filters on the #tempTable keys, so all result sets describe the same
 * catalogs.
 */
using System;

namespace ZenvaLix.Search.Fetchers.ProductCatalogs
{
	/// <summary>
	/// Loads one page of product catalogs and returns five result sets in order: base rows,
	/// categories, price groups, descriptions, then custom fields. Readers must consume them in
	/// that order.
	/// </summary>
	public class ProductCatalogsQuery
	{
		public const string Query = @"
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
	}
}
