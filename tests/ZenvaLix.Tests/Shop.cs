/*
 * Builds a small saved store for tests: a EUR currency, a price group, an email profile, a store,
 * a catalog, a category, a product definition and one priced product. Each entity is saved before
 * a later one refers to it, and the product, with its price and category link, is saved last.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Tests
{
    /// <summary>A store with one catalog, one category and one product with a price, saved through the repositories.</summary>
    public class Shop
    {
        public Currency Currency;
        public PriceGroup PriceGroup;
        public ProductCatalogGroup Store;
        public ProductCatalog Catalog;
        public Category Category;
        public Product Product;

        /// <summary>
        /// The name prefixes every name and the SKU, so each test's store stays apart. For example,
        /// Create("Tree") gives SKU "Tree-1", priced 100 in the price group "Tree EUR" with a VAT
        /// rate of 0.25.
        /// </summary>
        public static Shop Create(string name, decimal price = 100m, decimal vatRate = 0.25m)
        {
            var shop = new Shop();
            // One currency per ISO code, as the program reads them (Money looks its currency up by code).
            shop.Currency = Currency.SingleOrDefault(x => x.ISOCode == "EUR") ?? new Currency { ISOCode = "EUR" };
            shop.Currency.Save();
            shop.PriceGroup = new PriceGroup { Name = name + " EUR", Currency = shop.Currency, VATRate = vatRate };
            shop.PriceGroup.Save();
            var emailProfile = new EmailProfile { Name = name };
            emailProfile.Save();
            shop.Store = new ProductCatalogGroup { Name = name, Currency = shop.Currency, EmailProfile = emailProfile };
            shop.Store.Save();
            shop.Catalog = new ProductCatalog { Name = name, PriceGroup = shop.PriceGroup, ProductCatalogGroup = shop.Store };
            // The catalog's own price group is also put in its allowed price groups before the
            // catalog is saved.
            shop.Catalog.AddAllowedPriceGroup(shop.PriceGroup);
            shop.Catalog.Save();
            shop.Category = new Category { Name = name + " category", ProductCatalog = shop.Catalog };
            shop.Category.Save();
            var definition = new ProductDefinition { Name = name + " product" };
            definition.Save();
            shop.Product = new Product { Sku = name + "-1", Name = name + " product", ProductDefinition = definition, AllowOrdering = true, DisplayOnSite = true };
            // The price refers back to the product and to the shop's price group, and is added
            // before the product's save below.
            shop.Product.ProductPrices.Add(new ProductPrice { Product = shop.Product, Price = new Price { Amount = price, PriceGroup = shop.PriceGroup } });
            // A sort order of 0 puts the product first in the category; AddProduct in the SQL
            // tests uses 0 as well.
            shop.Product.AddCategory(shop.Category, 0);
            shop.Product.Save();
            return shop;
        }
    }
}
