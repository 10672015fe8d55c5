/*
 * Supplies the SQL batches that feed a search index with catalog data one page at a time. Each
 * batch expects three parameters: a table-valued @ids with a Guid column, a zero-based @pageNumber
 * and a @batchSize. When @ids has rows, only the matching entities are paged. When it is empty,
 * the COUNT(*) = 0 test switches to a filtered full set, so at most one branch of each UNION
 * returns rows. Row_number over the numeric id gives the order for OFFSET @pageNumber *
 * @batchSize, so page 2 with size 100 skips 200 rows and takes the next 100. Result sets come back
 * in the order they are written, and a reader must take them in that order.
 */
using System;
using System.Linq;

namespace ZenvaLix.Search.Fetchers
{
	/// <summary>
	/// Holds the batched SQL used to read catalog data for the search index. Each query first
	/// copies one page of entity ids into #tempTable, then returns several result sets that are all
	/// limited to that page, and finally drops the temp table.
	/// </summary>
	public class SqlQueries
	{
		/// <summary>
		/// Returns eight result sets in this order: base products, categories, related products,
		/// variants, descriptions, unit prices, price groups and user-defined fields. A full run
		/// pages only products with DisplayOnSite = 1. The category set also returns the parent's
		/// categories under the variant's own id for each variant whose parent is on the page. Unit
		/// prices keep only rows with MinimumQuantity = 1. User-defined fields skip deleted fields
		/// and take fields from the product's definition or from any ancestor that the recursive
		/// AllParentDefinitions walk finds. Plain values carry a null CultureCode, and multilingual
		/// values carry the description's CultureCode.
		/// </summary>
		public const string ProductsQuery = @"

			DROP TABLE IF EXISTS #tempTable;
			
            SELECT
            	ProductId,
            	ProductDefinitionId
            INTO #tempTable
            FROM (
				SELECT
			        product.ProductId,
			        product.ProductDefinitionId,
			        Row_number() OVER (ORDER BY product.ProductId) AS __sort_row
			    FROM zenvaLix_Product product
				INNER JOIN @ids i ON i.Guid = product.Guid -- when a table of ids is provided
				UNION
				SELECT
			        product.ProductId,
			        product.ProductDefinitionId,
			        Row_number() OVER (ORDER BY product.ProductId) AS __sort_row
			    FROM zenvaLix_Product product
				WHERE product.DisplayOnSite = 1 AND (SELECT COUNT(*) FROM @ids) = 0 -- when indexing all products
            ) AS query
            WHERE query.__sort_row > -1
            ORDER BY query.__sort_row  -- a stable sort order is necessary when batching
            OFFSET @pageNumber * @batchSize ROWS
            FETCH NEXT @batchSize ROWS ONLY;
            
            -- Products (base)
            SELECT
				p.ProductId AS Id,
				p.*,
	            pd.Guid AS ProductDefinition,
	            p2.Guid AS ParentProduct
            FROM zenvaLix_Product p
		        LEFT JOIN zenvaLix_ProductDefinition pd ON p.ProductDefinitionId = pd.ProductDefinitionId
		        LEFT JOIN zenvaLix_Product p2 ON p.ParentProductId = p2.ProductId
            WHERE p.ProductId IN (SELECT ProductId FROM #tempTable);

			-- Categories
            SELECT
                c.CategoryId,
                c.Guid AS Category,
                cpp.ProductId AS Id
            FROM zenvaLix_Category c 
		        JOIN zenvaLix_CategoryProductRelation cpp ON c.CategoryId = cpp.CategoryId
            WHERE ProductId IN (SELECT ProductId FROM #tempTable)
			UNION
			SELECT  
				c.CategoryId,
				c.Guid AS Category,
				p.ProductId as Id
			FROM zenvaLix_Product p
				JOIN zenvaLix_CategoryProductRelation cpp ON cpp.ProductId = p.ParentProductId
				JOIN zenvaLix_Category c ON c.CategoryId = cpp.CategoryId
			WHERE p.ParentProductId IN (SELECT ProductId FROM #tempTable);

			-- RelatedProducts
            SELECT
                pr.ProductId AS Id,
                pr.RelatedProductId,
                p2.Guid AS RelatedProduct
            FROM zenvaLix_ProductRelation pr
                JOIN zenvaLix_Product p ON p.ProductId = pr.ProductId
                JOIN zenvaLix_Product p2 ON p2.ProductId = pr.RelatedProductId
            WHERE p.ProductId IN (SELECT ProductId FROM #tempTable);
            
            -- Variants
			SELECT
				v.ParentProductId,
				v.Guid AS Variant
			FROM zenvaLix_Product v
			WHERE v.ParentProductId IN (
				SELECT p.ProductId
				FROM zenvaLix_Product p
				WHERE p.ProductId IN (SELECT ProductId FROM #tempTable)
			);
            
            -- ProductDescriptions
            SELECT
            	ProductId AS Id,
            	DisplayName,
            	ShortDescription,
            	LongDescription,
            	CultureCode
            FROM zenvaLix_ProductDescription
            WHERE ProductId IN (SELECT ProductId FROM #tempTable);

			-- UnitPrices
            SELECT
                uCPP.ProductId AS Id,
                p.Amount,
            	pg.Name,
            	uCPP.MinimumQuantity
            FROM zenvaLix_Price p
                JOIN zenvaLix_ProductPrice uCPP ON p.PriceId = uCPP.PriceId
		        JOIN zenvaLix_PriceGroup pg ON p.PriceGroupId = pg.PriceGroupId
            WHERE uCPP.MinimumQuantity = 1 AND ProductId IN (SELECT ProductId FROM #tempTable);

            -- PriceGroups
            SELECT 
                pp.ProductId AS Id, 
                pg.Guid as PriceGroup
            FROM zenvaLix_ProductPrice pp 
	            JOIN zenvaLix_Price p ON pp.PriceId = p.PriceId
	            JOIN zenvaLix_PriceGroup pg ON p.PriceGroupId = pg.PriceGroupId
            WHERE pp.ProductId IN (SELECT ProductId from #tempTable);

            -- User defined fields
            WITH AllParentDefinitions AS
            (
              SELECT
				ProductDefinitionId,
				ParentProductDefinitionId
              FROM zenvaLix_ProductDefinitionRelation 
              UNION ALL
              SELECT
				apd.ProductDefinitionId,
				pdr.ParentProductDefinitionId
              FROM AllParentDefinitions apd
                INNER JOIN zenvaLix_ProductDefinitionRelation pdr ON apd.ParentProductDefinitionId= pdr.ProductDefinitionId
            )
            SELECT -- non-multilingual
	            p.Guid,
	            pp.ProductId AS Id,
                p.ParentProductId,
	            pdf.Name AS FieldName,
	            pdf.IsVariantProperty,
	            pp.Value AS PropertyValue,
	            null AS CultureCode
            FROM zenvaLix_ProductDefinitionField pdf
            	JOIN zenvaLix_ProductProperty pp ON pp.ProductDefinitionFieldId = pdf.ProductDefinitionFieldId
            	JOIN zenvaLix_Product p ON p.ProductId = pp.ProductId
            WHERE pp.ProductId IN (SELECT ProductId FROM #tempTable)
            	AND pdf.Deleted = 0
	            AND (
					pdf.ProductDefinitionId = p.ProductDefinitionId
					OR pdf.ProductDefinitionId IN (
						SELECT apd.ParentProductDefinitionId
						FROM AllParentDefinitions apd 
						WHERE apd.ProductDefinitionId = p.ProductDefinitionId
					)
				)
            UNION
            SELECT -- multilingual
	            p.Guid,
	            p.ProductId AS Id,
                p.ParentProductId,
	            pdf.Name AS FieldName,
	            pdf.IsVariantProperty,
	            pdp.Value AS PropertyValue,
	            pd.CultureCode
            FROM zenvaLix_Product p
            	JOIN zenvaLix_ProductDescription pd ON pd.ProductId = p.ProductId
            	JOIN zenvaLix_ProductDescriptionProperty pdp ON pdp.ProductDescriptionId = pd.ProductDescriptionId
            	JOIN zenvaLix_ProductDefinitionField pdf ON pdf.ProductDefinitionFieldId = pdp.ProductDefinitionFieldId 
            WHERE p.ProductId in (SELECT ProductId FROM #tempTable)
            	AND pdf.Deleted = 0
	            AND (
					pdf.ProductDefinitionId = p.ProductDefinitionId
					OR pdf.ProductDefinitionId IN (
						SELECT apd.ParentProductDefinitionId
						FROM AllParentDefinitions apd 
						WHERE apd.ProductDefinitionId = p.ProductDefinitionId
					)
				);

            DROP TABLE #tempTable;";

		/// <summary>
		/// Uses the same paging as the products query. When every row is indexed, only categories
		/// that are displayed and not deleted are picked. When ids are given, they are used just as
		/// they are, with no such filter. The base set uses an inner join on ProductCatalog, so a
		/// category with no matching catalog is left out of it even though the category is in the
		/// page. The user-defined fields are inherited through the definition hierarchy, and the
		/// CultureCode comes from the category property row.
		/// </summary>
		public  const string CategoriesQuery = @"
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

		/// <summary>
		/// Uses the same paging as the products query. A full run takes only catalogs that are not
		/// deleted and are shown on the web site. ShowPricesIncludingVAT is also exposed as
		/// ShowPricesIncludingTax for the model. Entity properties are matched to a catalog through
		/// its Guid, not through a numeric id. Because of that, the later LEFT JOINs behave like
		/// inner joins once the WHERE clause reads pc.ProductCatalogId.
		/// </summary>
		public const string ProductCatalogsQuery = @"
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

		/// <summary>
		/// Uses the same paging as the products query. A full run takes only groups that are not
		/// deleted. The base set uses left joins, so a group with no definition, email profile,
		/// currency or order number series still appears, with a null in that column. Entity
		/// properties are matched to a group through its Guid.
		/// </summary>
		public const string ProductCatalogGroupsQuery = @"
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

		/// <summary>
		/// Uses the same paging as the products query, but a full run takes every price group with
		/// no filter. VATRate is renamed to TaxRate. The inner join on Currency drops any price
		/// group that has no currency. This query returns a single result set after the page is
		/// chosen.
		/// </summary>
		public const string PriceGroupsQuery = @"
			DROP TABLE IF EXISTS #tempTable;
			
            SELECT
                PriceGroupId,
                Guid
            INTO #tempTable
            FROM (
                SELECT
                    pg.PriceGroupId,
		            pg.Guid,
                    Row_number() OVER (ORDER BY pg.PriceGroupId) AS __sort_row
                FROM Zenvalix_PriceGroup pg
                INNER JOIN @ids i ON i.Guid = pg.Guid
                UNION
                SELECT
                    pg.PriceGroupId,
		            pg.Guid,
                    Row_number() OVER (ORDER BY pg.PriceGroupId) AS __sort_row
                FROM Zenvalix_PriceGroup pg     
                WHERE (SELECT COUNT(*) FROM @ids) = 0            
            ) AS query
            WHERE query.__sort_row > -1
            ORDER BY query.__sort_row
            OFFSET @pageNumber * @batchSize ROWS
            FETCH NEXT @batchSize ROWS ONLY;
            
            -- PriceGroup (base)
            SELECT 
                pg.Guid,
                pg.Name,
	            pg.VATRate as TaxRate,
                c.ISOCode as CurrencyISOCode,
	            c.ExchangeRate
            FROM Zenvalix_PriceGroup pg 
                JOIN Zenvalix_Currency c ON pg.CurrencyId = c.CurrencyId
            WHERE pg.PriceGroupId IN (SELECT PriceGroupId FROM #tempTable);

            DROP TABLE #tempTable;";
	}
}
