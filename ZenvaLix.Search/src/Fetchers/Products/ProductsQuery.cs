/*
 * Holds one SQL Server batch that loads a page of products together with their related data as a
 * series of result sets. The batch first writes the page's product ids into #tempTable, and every
 * later SELECT filters on that table, so that step must run first and the table is dropped at the
 * end. The result sets arrive in a fixed order: base products, categories, related products,
 * variants, descriptions, unit prices, price groups and then user-defined fields, so a reader has
 * to consume them in that order. The caller binds @ids, @pageNumber and @batchSize.
 */
namespace ZenvaLix.Search.Fetchers.Products
{
    public class ProductsQuery
    {
        /// <summary>
        /// The category set also lists the categories of each variant's parent under the variant's
        /// own Id, for variants whose parent is in the page, so the variant itself need not be in
        /// the page. Unit prices keep only rows with MinimumQuantity = 1. The recursive CTE follows
        /// ProductDefinitionRelation upward, so a field applies if it sits on the product's own
        /// definition or on any ancestor definition, and deleted fields are skipped.
        /// Non-multilingual values carry a null CultureCode, while multilingual ones carry the
        /// culture of the description they belong to.
        /// </summary>
        public const string Query = @"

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
    }
}
