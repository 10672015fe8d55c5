/*
 * Runs a native SQL product search. It keeps only products whose own or parent product sits in a
 * category of one of the chosen catalogs, where that catalog belongs to one of the chosen catalog
 * groups. Results can be narrowed further by definition, SKU, variant SKU, name and description.
 * GetFormattedSql splices a where fragment for each optional filter into the statement, and
 * Execute binds the matching parameter under the same null-or-empty test, so placeholders and
 * bound values stay paired. Rows are mapped onto ProductSearchSummary by column alias.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using NHibernate.Transform;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductSearchSummaryQuery : ICannedQuery<ProductSearchSummary>
    {
        /// <summary>
        /// Both lists are read with Select in Execute, so neither may be null.
        /// </summary>
        public IList<ProductCatalog> ProductCatalogs { get; set; }
        public IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ProductDefinition ProductDefinition { get; set; }
        /// <summary>
        /// Selects which ProductDescription supplies DisplayName. A null value is bound as an empty
        /// string.
        /// </summary>
        public string CultureCode { get; set; }

        public IEnumerable<ProductSearchSummary> Execute(ISession session)
        {
            var productCatalogGroupIds = ProductCatalogGroups.Select(x => x.ProductCatalogGroupId).ToList();
            var productCatalogIds = ProductCatalogs.Select(x => x.ProductCatalogId).ToList();

            // An empty list cannot be expanded into "in (:productCatalogGroups)", so -1 is added.
            // After that, only a group or catalog with id -1 passes the mandatory exists test,
            // meaning an empty selection returns rows only if such an id exists.
            if(productCatalogGroupIds.Count == 0)
            {
                productCatalogGroupIds.Add(-1);
            }
            if (productCatalogIds.Count == 0)
            {
                productCatalogIds.Add(-1);
            }

            // cultureCode and both id lists are always bound because the SQL always references
            // them. The timeout is 120 seconds.
            IQuery query = session.CreateSQLQuery(GetFormattedSql())
                .SetParameterList("productCatalogGroups", productCatalogGroupIds)
                .SetParameterList("productCatalogs", productCatalogIds)
                .SetParameter("cultureCode", CultureCode ?? string.Empty)
                .SetTimeout(120);

            // Each optional parameter is bound under exactly the test its *WhereClause method
            // uses. If one side changes without the other, the named parameters no longer match
            // the SQL.
            if (ProductDefinition != null)
            {
                query = query.SetParameter("productdefinitionid", ProductDefinition.ProductDefinitionId);
            }

            if (!string.IsNullOrEmpty(Sku))
            {
                // FormatParameter turns the value into a contains pattern for LIKE.
                query = query.SetParameter("sku",
                    FormatParameter(Sku));
            }

            if (!string.IsNullOrEmpty(VariantSku))
            {
                query = query.SetParameter("variantsku",
                    FormatParameter(VariantSku));
            }

            if (!string.IsNullOrEmpty(Name))
            {
                query = query.SetParameter("name",
                    FormatParameter(Name));
            }

            if (!string.IsNullOrEmpty(Description))
            {
                query = query.SetParameter("description",
                    FormatParameter(Description));
            }

            // Results are capped at 2000 rows after DISTINCT. Every column alias must name a
            // settable ProductSearchSummary property for AliasToBeanResultTransformer.
            return query
                .SetMaxResults(2000)
                .SetResultTransformer(new AliasToBeanResultTransformer(typeof(ProductSearchSummary)))
                .List<ProductSearchSummary>();
        }

        /// <summary>
        /// Example: "AB" becomes "%AB%", which matches a SKU of "XAB1". Any % or _ typed by the
        /// caller stays a LIKE wildcard.
        /// </summary>
        string FormatParameter(string input)
        {
            if (input == null) return null;
            return string.Format("%{0}%", input);
        }

        private string GetFormattedSql()
        {
            // Placeholders {0} to {4} take the description, definition, SKU, variant SKU and name
            // fragments, in that order. Each fragment is either empty or ends with "and", so the
            // WHERE clause always finishes with the exists test. The OUTER APPLY joins keep a
            // product even when it has no parent, description, category or price. PriceAmount
            // falls back to the parent's price, and the CASE keeps the currency paired with that
            // amount: a variant with no price whose parent costs 10 in EUR yields 10 and EUR.
            return string.Format(@"select distinct
											p.ProductId AS ProductId,
											p.ParentProductId AS ParentProductId,
											p.Sku AS Sku,
											p.Name AS Name,
											pp.Name AS ParentName,
											p.VariantSku AS VariantSku,
											p.DisplayOnSite AS DisplayOnSite,
											pd.DisplayName AS DisplayName,
											category.CategoryId AS CategoryId,
											category.Name AS CategoryName,
											def.ProductDefinitionId AS ProductDefinitionId,
											def.Name AS ProductDefinitionDisplayName,
											COALESCE(price.Amount, parentPrice.Amount) AS PriceAmount,
											CASE WHEN price.Amount IS NOT NULL THEN price.ISOCode ELSE parentPrice.ISOCode END AS PriceCurrency
										from
											zenvaLix_Product p
											outer apply (select * from zenvaLix_Product parentProduct where parentProduct.ProductId = p.ParentProductId) as pp
											outer apply (
												select TOP 1 * 
												from 
													zenvaLix_ProductDescription pdInner 
												where 
													pdInner.ProductId = p.ProductId and pdInner.CultureCode = :cultureCode)
												as pd
											outer apply (
												select TOP 1 categoryInner.* 
												from
													zenvaLix_Category categoryInner
													inner join 
														zenvaLix_CategoryProductRelation relation
															on categoryInner.CategoryId = relation.CategoryId
												where
													(relation.ProductId = p.ProductId or relation.ProductId = p.ParentProductId))
												as category
                                            outer apply (
											
												select TOP 1 priceTable.Amount, innerCurrency.ISOCode AS ISOCode from zenvaLix_ProductPrice productPrice 
                                                left outer join zenvaLix_Price priceTable on productPrice.PriceId = priceTable.PriceId
                                                left outer join zenvaLix_PriceGroup priceGroupInner on priceTable.PriceGroupId = priceGroupInner.PriceGroupId
                                                left outer join zenvaLix_Currency innerCurrency on priceGroupInner.CurrencyId = innerCurrency.CurrencyId
                                                where productPrice.ProductId = p.ProductId) as price

                                            outer apply (
											
											select TOP 1 priceTable.Amount, innerCurrency.ISOCode AS ISOCode from zenvaLix_ProductPrice productPriceInner
                                                left outer join zenvaLix_Price priceTable on productPriceInner.PriceId = priceTable.PriceId
                                                left outer join zenvaLix_PriceGroup priceGroupInner on priceTable.PriceGroupId = priceGroupInner.PriceGroupId
                                                left outer join zenvaLix_Currency innerCurrency on priceGroupInner.CurrencyId = innerCurrency.CurrencyId
                                            where productPriceInner.ProductId = p.ParentProductId) as parentPrice

											inner join zenvaLix_ProductDefinition def on def.ProductDefinitionId = p.ProductDefinitionId
										where
										{0} {1} {2}	{3} {4}
											(exists (select 1 from zenvaLix_CategoryProductRelation rel_1
											inner join zenvaLix_Category cat_1 on rel_1.CategoryId = cat_1.CategoryId
											inner join zenvaLix_ProductCatalog prod_cat_1 on cat_1.ProductCatalogId = prod_cat_1.ProductCatalogId
											where
												(
													rel_1.ProductId = p.ProductId or rel_1.ProductId = p.ParentProductId
												)
												and
												(
													cat_1.ProductCatalogId in (:productCatalogs)
												)
												and
												(
													prod_cat_1.ProductCatalogGroupId in (:productCatalogGroups)
												)
											))",
                DescriptionWhereClause(),
                ProductDefinitionWhereClause(),
                SkuWhereClause(),
                VariantSkuWhereClause(),
                NameWhereClause()
                );
        }

        /// <summary>
        /// Returns an empty fragment when no definition is set. Otherwise it returns a condition
        /// ending in "and" that chains into the next fragment.
        /// </summary>
        string ProductDefinitionWhereClause()
        {
            if (ProductDefinition == null)
            {
                return string.Empty;
            }
            return " p.ProductDefinitionId = :productdefinitionid and ";
        }

        string SkuWhereClause()
        {
            if (string.IsNullOrEmpty(Sku))
            {
                return string.Empty;
            }
            // This fragment needs :sku, which Execute binds under the same IsNullOrEmpty test.
            return " p.Sku like :sku and ";
        }

        string VariantSkuWhereClause()
        {
            if (string.IsNullOrEmpty(VariantSku))
            {
                return string.Empty;
            }
            return " p.VariantSku like :variantsku and ";
        }

        string NameWhereClause()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return string.Empty;
            }
            // Matches the product's own Name or the DisplayName of any of its descriptions, in any
            // culture. :name appears twice but is bound once.
            return " (p.Name like :name or (exists ( select 1 from zenvaLix_ProductDescription des_4 where des_4.ProductId = p.ProductId and des_4.DisplayName like :name))) and ";
        }

        string DescriptionWhereClause()
        {
            if (string.IsNullOrEmpty(Description))
            {
                return string.Empty;
            }
            // Matches the short or long description text of any description row of the product, in
            // any culture, through the single :description binding.
            return " ( exists (select 1 from zenvaLix_ProductDescription des_3 where des_3.ProductId = p.ProductId and (des_3.ShortDescription like :description or des_3.LongDescription like :description))) and ";
        }
    }
}
