/*
 * Loads products from SQL Server page by page and turns each one into a Product for every
 * language, for search indexing. InBatches runs one multi-statement query per page. That query
 * writes the page's product ids into a session temp table, then returns eight result sets (base
 * rows, categories, related products, variants, descriptions, unit prices, price groups and user
 * defined fields), all filtered by that table. The rows are grouped into lookups by product id,
 * guid or parent id, and data shared by all languages is filled in once. The product is then
 * deep-cloned per culture to add descriptions, localized fields and a slug, while the private
 * helpers copy field rows onto a product and work out its product type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;
using ZenvaLix.SqlMultiReaderConnector.Extensions;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.Products
{
	/// <summary>
	/// InBatches is an iterator, so no database work happens until a caller asks for the first
	/// batch.
	/// </summary>
	public class ProductFetcher : IFetcher<Product>
	{
		private readonly IImageService _imageService;
		private readonly ILanguageService _languageService;
		private readonly ISqlMultiReaderConnector _sqlMultiReaderConnector;
		private readonly ISlugService _slugService;

		public ProductFetcher(IImageService imageService, ISqlMultiReaderConnector sqlMultiReaderConnector, ILanguageService languageService, ISlugService slugService)
			{
			_imageService = imageService;
			_sqlMultiReaderConnector = sqlMultiReaderConnector;
			_languageService = languageService;
			_slugService = slugService;
		}

		/// <summary>
		/// Yields one list per page of at most batchSize products, where each item maps a culture
		/// to that product's localized copy. A null or empty ids selects every product with
		/// DisplayOnSite = 1; otherwise only products whose Guid is in ids are selected, with no
		/// DisplayOnSite check. Example with 650 products and batchSize 300: pages 0, 1 and 2
		/// return 300, 300 and 50 products, and page 3 returns none and ends the loop, so four
		/// queries run and three batches are yielded.
		/// </summary>
		public IEnumerable<IEnumerable<IDictionary<CultureInfo, Product>>> InBatches(IEnumerable<Guid> ids = null, uint batchSize = 300)
			{
			// Zero-based page index, post-incremented as it is passed to the query, so the first
			// query uses 0 and OFFSET moves forward by batchSize each round.
			int pageNumber = 0;
			// The language list is fetched once here, but this projection is deferred and runs
			// again each time a product enumerates it below.
			IEnumerable<CultureInfo> allCultures = _languageService.GetAllLanguages().Select(language => CultureInfo.GetCultureInfo(language.CultureCode));
			IEnumerable<FetchProduct> products;

			do
			{
				// A connection is opened per page, and because the yield return sits inside this
				// using block it stays open while the caller handles the batch. It is disposed
				// when enumeration resumes, ends, or the enumerator is disposed.
				using (ISqlMultireaderConnection connection = _sqlMultiReaderConnector.Open())
					{
					// The query first drops any leftover #tempTable, since SELECT INTO fails if
					// the table exists. It then pages the selected ids into the table, ordered by
					// ProductId through ROW_NUMBER, so OFFSET/FETCH gives pages that do not
					// overlap. Only one UNION branch can return rows: the join branch when @ids
					// has entries, and the DisplayOnSite branch when it is empty. The categories
					// query also attaches a parent's categories to each of its variants, keyed by
					// the variant's id. The field query walks ProductDefinitionRelation
					// recursively, so fields declared on any ancestor definition are included, and
					// non-multilingual rows carry a null CultureCode.
					ISqlMultiReader multi = connection.QueryMultiple(@"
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

			                DROP TABLE #tempTable;",
						new { ids = (ids ?? new Guid[0]).AsTableParameter(), batchSize = (int) batchSize, pageNumber = pageNumber++ }
						);

					// Result sets must be read in the same order as the SELECTs in the SQL;
					// products also serves as the loop's stop condition.
					products = multi.ReadNext<FetchProduct>().ToList();
					ILookup<object, dynamic> productCategoryLookup = multi.ReadNext<dynamic>().ToLookup(x => x.Id);
					ILookup<object, dynamic> productRelationLookup = multi.ReadNext<dynamic>().ToLookup(x => x.Id);
					ILookup<object, dynamic> variantsLookup = multi.ReadNext<dynamic>().ToLookup(x => x.ParentProductId);
					// Keyed by product id and culture code together, so each culture's copy can
					// find its own description row.
					ILookup<Tuple<int, string>, dynamic> productDescriptionLookup = multi.ReadNext<dynamic>().ToLookup(x => new Tuple<int, string>(x.Id, x.CultureCode));
					ILookup<object, dynamic> productPricesLookup = multi.ReadNext<dynamic>().ToLookup(x => x.Id);
					ILookup<object, dynamic> priceGroupsLookup = multi.ReadNext<dynamic>().ToLookup(x => x.Id);
					List<dynamic> commerceFields = multi.ReadNext<dynamic>().ToList();
					// Each field row is grouped twice: by the product's own Guid, and by its
					// ParentProductId, so a parent can gather the field rows of its variants that
					// are in the same page.
					ILookup<object, dynamic> userDefinedFieldsLookup = commerceFields.ToLookup(x => x.Guid); // lookup for non-variants
					ILookup<object, dynamic> variantsUserDefinedFieldsLookup = commerceFields.ToLookup(x => x.ParentProductId); // lookup for variants

				var result = products
					.Select(product =>
					{
						// Image URLs are resolved once per product, before cloning, so every
						// culture copy gets the same values.
						product.ThumbnailImageUrl = _imageService.GetImage(product.ThumbnailImageMediaId).Url;
						product.PrimaryImageUrl = _imageService.GetImage(product.PrimaryImageMediaId).Url;

						int productId = product.Id;
						product.Categories = productCategoryLookup[productId]
							.Select(x => (Guid) x.Category)
							.ToList();
						product.RelatedProducts = productRelationLookup[productId]
							.Select(x => (Guid) x.RelatedProduct)
							.ToList();
						product.Variants = variantsLookup[productId]
							.Select(x => (Guid) x.Variant)
							.ToList();

						List<dynamic> unitPrices = productPricesLookup[productId].ToList();
						product.UnitPrices = new Dictionary<string, decimal>();
						// Only prices with MinimumQuantity = 1 are loaded. When several share a
						// price group name, the first row read wins and the rest are skipped,
						// which avoids the exception Dictionary.Add would throw on a duplicate
						// key.
						foreach (var unitPrice in unitPrices)
							{
							if (!product.UnitPrices.ContainsKey(unitPrice.Name))
								{
								product.UnitPrices.Add(unitPrice.Name, unitPrice.Amount);
								}
							}

						product.PriceGroups = priceGroupsLookup[productId]
							.Select(x => (Guid) x.PriceGroup)
							.ToList();

						// Culture-neutral fields are set on the shared product here; multilingual
						// ones are added later to each clone.
						IEnumerable<dynamic> productFields =
							userDefinedFieldsLookup[product.Guid]
							.Where(x => x.CultureCode == null); // get non-multilingual fields
						PopulateEntityWithUserDefinedFields(product, productFields);

						List<dynamic> variantProperties = variantsUserDefinedFieldsLookup[product.Id]
							.Where(x => x.CultureCode == null)
							.ToList();

						// Skipped when no variant rows exist, leaving VariantsProperties as it
						// was.
						if (variantProperties.Any())
							PopulateEntityWithVariantsUserDefinedFields(product, variantProperties);

						// Passes the product's field rows for every culture, not only the neutral
						// ones, to the variant-property check.
						product.ProductType = GetProductType(userDefinedFieldsLookup[product.Guid], product);

						// One entry per language: the product is deep-cloned so that localized
						// values written to one culture's copy do not reach another's.
						return allCultures.ToDictionary<CultureInfo, CultureInfo, Product>(
							culture => culture,
							culture =>
							{
								FetchProduct localized = product.DeepClone();
								// Matching is exact string equality between CultureInfo.Name, such
								// as "en-US", and the stored CultureCode.
								List<dynamic> descriptions = productDescriptionLookup[new Tuple<int, string>(productId, culture.Name)].ToList();
								// SingleOrDefault gives null when the product has no description
								// in this culture, and throws if more than one row matches the
								// same product and culture.
								localized.DisplayName = descriptions.Select(x => x.DisplayName).SingleOrDefault();
								localized.ShortDescription = descriptions.Select(x => x.ShortDescription).SingleOrDefault();
								localized.LongDescription = descriptions.Select(x => x.LongDescription).SingleOrDefault();

								// user defined fields
								IEnumerable<dynamic> localizedProductFields =
									userDefinedFieldsLookup[product.Guid]
										.Where(x =>
										{
											string cultureCode = x.CultureCode;
											return cultureCode != null && cultureCode == culture.Name;
										}); // get multilingual fields
								// Runs after the clone already holds the neutral fields, so a
								// localized field with the same name overwrites the neutral value
								// in this copy only.
								PopulateEntityWithUserDefinedFields(localized, localizedProductFields);


								// user defined variants fields
								List<dynamic> variantsProperties = variantsUserDefinedFieldsLookup[product.Id]
									.Where(x =>
									{
										string cultureCode = x.CultureCode;
											return cultureCode != null && cultureCode == culture.Name;
									})
									.ToList();

								// Localized variant rows are appended to whatever
								// VariantsProperties the clone already holds, and pairs that are
								// already present are not repeated.
								if (variantsProperties.Any())
									PopulateEntityWithVariantsUserDefinedFields(localized, variantsProperties);


								// The slug is built last, from the clone after its descriptions
								// and fields are set.
								localized.Slug = _slugService.GenerateSlug(localized);
								return localized;
							}
						);
					})
					.ToList();


					// An empty page yields nothing; the do-while then stops because products is
					// empty.
					if (result.Any())
						yield return result;
					}
			} while (products.Any());
			}

		/// <summary>
		/// Creates the list on first use, then adds each FieldName/PropertyValue pair unless an
		/// equal pair is already there; KeyValuePair equality compares both the key and the value.
		/// </summary>
		private void PopulateEntityWithVariantsUserDefinedFields(FetchProduct entity, IEnumerable<dynamic> fields)
			{
			if (entity.VariantsProperties == null)
				{
				entity.VariantsProperties = new List<KeyValuePair<string, object>>();
				}

			foreach (dynamic field in fields)
				{
				KeyValuePair<string, object> variantProperty = new KeyValuePair<string, object>(field.FieldName, field.PropertyValue);

				if (!entity.VariantsProperties.Contains(variantProperty))
					entity.VariantsProperties.Add(variantProperty);
				}
			}

		/// <summary>
		/// Writes each row through the product's string indexer, so when two rows share a FieldName
		/// the later one wins.
		/// </summary>
		private void PopulateEntityWithUserDefinedFields(FetchProduct entity, IEnumerable<dynamic> fields)
			{
			foreach (dynamic field in fields)
				entity[field.FieldName] = field.PropertyValue;
			}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, a product is a family if it has variants, or
		/// if any field is a variant property and it has no VariantSku. Otherwise it is a plain
		/// product without a ParentProduct, or a variant with one. Example: no variants, a
		/// variant-property field and VariantSku "A1" fails the first test, and with a parent set
		/// the method returns Variant.
		/// </summary>
		private ProductType GetProductType(IEnumerable<dynamic> fields, Product product)
			{
			if (
				product.Variants.Any() 
				|| fields.Any(f => f.IsVariantProperty)
				&& String.IsNullOrEmpty(product.VariantSku))
				{
				return ProductType.ProductFamily;
				}

			if (!product.ParentProduct.HasValue)
				{
				return ProductType.Product;
				}

			return ProductType.Variant;
			}
		}
}
