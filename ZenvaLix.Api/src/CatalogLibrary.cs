/*
 * Answers storefront catalog queries about catalogs, categories, products, variants and prices by
 * filtering search indexes. When an optional id is null, most lookups fall back to the matching
 * current value on ICatalogContext, so request parameters and cookies read there decide the
 * result. Listing methods page with skip and take, and return the first 64 matches by default.
 * ChangePriceGroup first sets the context's price group, which checks it against the catalog and
 * writes a cookie. It then reprices or removes basket order lines and saves the basket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Runtime;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;
using Product = ZenvaLix.Search.Models.Product;
using ProductCatalog = ZenvaLix.Search.Models.ProductCatalog;
using Category = ZenvaLix.Search.Models.Category;
using PriceGroup = ZenvaLix.Search.Models.PriceGroup;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Api
{
    public class CatalogLibrary : ICatalogLibrary
    {
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        [Mandatory]
        public IOrderContext OrderContext { get; set; }

        [Mandatory]
        public IIndex<ProductCatalog> ProductCatalogs { get; set; }

        [Mandatory]
        public IIndex<Category> Categories { get; set; }

        [Mandatory]
        public IIndex<Product> Products { get; set; }

        [Mandatory]
        public IIndex<PriceGroup> PriceGroups { get; set; }

        [Mandatory]
        public IProductPriceCalculationService ProductPriceCalculationService { get; set; }

        [Mandatory]
        public IProductPriceCalculationService PriceCalculationService { get; set; }

        /// <summary>
        /// Returns the current catalog the storefront is currently rendering, returns the given catalog if exists, else looks at cookies or url or the default catalog. If no cookie or url, or default catalog exists, default to 'Master Catalog'.
        /// </summary>
        /// <param name="catalogId"></param>
        public virtual ProductCatalog GetCatalog(Guid? catalogId = null)
        {
            // With no id given, the context must have a current catalog, because its Guid is read
            // directly.
            catalogId = catalogId ?? this.CatalogContext.CurrentCatalog.Guid;
            // The matches are listed first, then Single throws unless exactly one catalog has this
            // guid.
            return
            ProductCatalogs.Find().Where(p => p.Guid == catalogId).ToList().Single();

        }

        /// <summary>
        /// Returns the root categories of the given or current catalog
        /// </summary>
        public virtual ResultSet<Category> GetRootCategories(Guid? catalogId = null, uint skip = 0, uint take = 64)
        {
            // Unlike GetCatalog, a missing current catalog raises an ArgumentException with an
            // explanation instead of failing when Guid is read.
            catalogId = catalogId
                        ??
                        (this.CatalogContext.CurrentCatalog
                         ?? throw new ArgumentException(
                             "Could not resolve a current catalog for the CatalogContext. Either because the current store contains no catalogs, or because the requested catalogId doesn't exist."))
                            .Guid;

            // Root categories are those with no parent. For example, skip 64 and take 64 return
            // the second page of them.
            return
            Categories.Find()
            .Where(cat => cat.ProductCatalog == catalogId && cat.ParentCategory == null)
            .Skip(skip)
            .Take(take)            
            .ToList();
        }

        /// <summary>
        /// Returns the given or current category
        /// </summary>
        public virtual Category GetCategory(Guid? categoryId = default(Guid?))
        {
            // With no id and no current category (no category slug in the request matched the
            // current catalog), this throws ArgumentNullException naming categoryId.
            categoryId = categoryId ??
                         (this.CatalogContext.CurrentCategory ?? throw new ArgumentNullException("categoryId")).Guid;

            // Exactly one category is expected to carry this guid.
            return Categories.Find().Where(p => p.Guid == categoryId).Single();
        }

        /// <summary>
        /// Returns categories for the given category ids.
        /// </summary>
        /// <param name="categoryIds"></param>
        public virtual ResultSet<Category> GetCategories(IList<Guid> categoryIds, uint skip = 0, uint take = 64)
        {
            // Ids with no matching category are simply absent. Paging applies after filtering, so
            // more than 64 ids need several calls.
            return
            Categories.Find().Where(p => categoryIds.Contains(p.Guid))
                              .Skip(skip)
                              .Take(take)            
                              .ToList();
        }

        /// <summary>
        /// Returns the products of the given or current category, skipping variants
        /// </summary>
        public virtual ResultSet<Product> GetProducts(Guid? categoryId = null, uint skip = 0, uint take = 64)
        {
            // Same fallback as GetCategory: the context's current category, or
            // ArgumentNullException when there is none.
            categoryId = categoryId ??
                         (this.CatalogContext.CurrentCategory ?? throw new ArgumentNullException("categoryId")).Guid;

            // Variants are excluded, so only base products that list this category are returned.
            return
            Products.Find().Where(p => p.Categories.Contains(categoryId.Value) && p.ProductType != ProductType.Variant)
                                .Skip(skip)
                                .Take(take) 
                                .ToList();
        }

        /// <summary>
        /// Returns products for the given product ids.
        /// </summary>
        /// <param name="products"></param>
        public virtual ResultSet<Product> GetProducts(IList<Guid> products, uint skip = 0, uint take = 64)
        {
            // Paging follows filtering, as in GetCategories.
            return Products.Find().Where(p => products.Contains(p.Guid))
                                  .Skip(skip)
                                  .Take(take)            
                                  .ToList();
        }

        /// <summary>
        /// Returns variants for the given product
        /// </summary>
        /// <param name="product"></param>
        public ResultSet<Product> GetVariants(Product product)
        {
            // Variants are found through the guids held in the product's Variants list, so the
            // product passed in must not be null.
            return Products.Find().Where(p => product.Variants.Contains(p.Guid)).ToList();
        }

        /// <summary>
        /// Returns the product with the given sku skipping variants.
        /// </summary>
        public virtual Product GetProduct(string sku)
        {
            // Requiring a null VariantSku limits the match to the base product row, and Single
            // demands exactly one such row.
            return Products.Find().Where(p => p.Sku == sku && p.VariantSku == null).Single();
        }

        /// <summary>
        /// Returns the product with the given guid id.
        /// </summary>
        public virtual Product GetProduct(Guid? productId)
        {
            // Falls back to the product whose slug the request's product parameter names, and
            // throws when none is found.
            productId = productId ??
                        (this.CatalogContext.CurrentProduct ?? throw new ArgumentNullException("productId")).Guid;

            return Products.Find().Where(p => p.Guid == productId).Single();
        }

        /// <summary>
        /// Returns minimal price used for listing and sorting
        /// </summary>
        /// <param name="productGuids"></param>
        /// <param name="priceGroupGuids"></param>
        /// <returns></returns>
        public virtual ProductPriceCalculationResult CalculatePrices(IList<Guid> productGuids, IList<Guid> priceGroupGuids = null)
        {
            // A null list means pricing in the current price group only. The context resolves that
            // group from a cookie, then from the catalog default, then from the first indexed
            // group.
            if (priceGroupGuids == null)
            {
                priceGroupGuids = new List<Guid>()
                {
                    this.CatalogContext.CurrentPriceGroup.Guid
                };
            }
            return ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs
            {
                ProductGuids = productGuids,
                PriceGroupGuids = priceGroupGuids
            });
        }

        /// <summary>
        /// Changing the group always updates the context, but the basket is touched only if it
        /// exists and the caller asks for it.
        /// </summary>
        public virtual void ChangePriceGroup(Guid priceGroupGuid, bool changeBasketBillingCurrency = true)
        {
            // Confirms the guid exists in the search index; Single throws otherwise.
            var newPriceGroup = PriceGroups.Find().Where(pg => pg.Guid == priceGroupGuid).Single();

            // The context setter takes the entity-layer price group. It throws a SecurityException
            // if the current catalog does not allow the group, and otherwise persists a pricegroup
            // cookie.
            this.CatalogContext.CurrentPriceGroup = ZenvaLix.EntitiesV2.PriceGroup.All().Single(pg => pg.Guid == newPriceGroup.Guid);

            var basket = this.OrderContext.GetBasket().PurchaseOrder;

            if (this.OrderContext.HasBasket && changeBasketBillingCurrency)
            {
              // The billing currency is chosen by the group's currency ISO code, and becomes null
              // if no currency has that code.
              basket.BillingCurrency = Currency.FirstOrDefault(c => c.ISOCode == newPriceGroup.CurrencyISOCode);

              // ToList copies the lines, so RemoveOrderLine can run while iterating without
              // altering the collection being enumerated.
              foreach (var line in basket.OrderLines.ToList())
              {
                // A line that cannot be priced in the new group is removed rather than left at its
                // old currency's price.
                if (!TryUpdatePricingToMatchNewPriceGroup(newPriceGroup, line))
                  basket.RemoveOrderLine(line);                
              }

              // The basket is saved once, after all lines are repriced or removed.
              basket.Save();
            }
        }

        /// <summary>
        /// Returns false when no price in the group can be found for the line's product. The caller
        /// then drops the line.
        /// </summary>
        protected virtual bool TryUpdatePricingToMatchNewPriceGroup(PriceGroup priceGroup, OrderLine orderLine)
        {
            // A line matches on both Sku and VariantSku; no match gives null and returns false.
            var product = Products.Find().Where(x => x.Sku == orderLine.Sku && x.VariantSku == orderLine.VariantSku).SingleOrDefault();

            if (product == null)
                return false;

            // Prices the product alone in the new group, then keeps only the result for that
            // product and group.
            var calculationResult = PriceCalculationService.GetPrices(new List<Guid>() { product.Guid },
                                                                      new List<Guid>() { priceGroup.Guid }).Items.WhereProductGuid(product.Guid).WherePriceGroupGuid(priceGroup.Guid).FirstOrDefault();

            // A variant with no price of its own takes the first price returned for its parent
            // product.
            if (calculationResult == null && product.ParentProduct.HasValue)
                calculationResult =
                        PriceCalculationService.GetPrices(new List<Guid>() { product.ParentProduct.Value },
                                                          new List<Guid>() { priceGroup.Guid })
                                               .Items.FirstOrDefault();
            if (calculationResult == null)
                return false;

            // The list price is stored without tax; VAT comes from the list tax and the rate from
            // the price group.
            orderLine.Price = calculationResult.ListPriceExclTax;
            orderLine.VAT = calculationResult.ListTax;
            orderLine.VATRate = priceGroup.TaxRate;
            return true;
        }

        #region Faceted Search

        public FacetResultSet<Product> GetProducts(Guid categoryId, FacetDictionary facets, uint skip = 0, uint take = 64)
        {
            // The scope matches GetProducts by category: non-variant products listing this
            // category.
            var scope = Products.Find().Where(p => p.Categories.Contains(categoryId) && p.ProductType != ProductType.Variant);

            var result = scope
                .Where(facets)
                .Skip(skip)
                .Take(take)
                .ToFacets(true);

            return result;
        }

        public IList<Facet> GetFacets(Guid categoryId, FacetDictionary facets, uint skip = 0, uint take = 64)
        {
            var scope =
                    Products.Find()
                                .Where(p => p.Categories.Contains(categoryId) && p.ProductType != ProductType.Variant)
                                .Where(facets)
                                .Skip(skip)
                                .Take(take)
                                .ToFacets(false);
            // Only the facets are returned; the paged products themselves are dropped.
            return scope.Facets;
        }

        #endregion Faceted Search
    }
}
