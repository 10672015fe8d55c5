/*
 * Fills the product repeater for the category being edited. It loads the catalog and category
 * named by the view, then turns each of the category's products into a tuple of product id,
 * category id, SKU, description display name or "", name, currency ISO code of the catalog's price
 * group, definition name and price. The price is null when the pricing service has none for this
 * catalog. Otherwise, when the catalog shows prices including VAT, the tax from the tax service is
 * added.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Session;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public partial class EditCategoryProducts : ViewEnabledControl<IEditCategoryView>
    {
        public override void DataBind()
        {
            // Single requires exactly one catalog with the view's id.
            var productCatalog =
                (from catalog in ProductCatalog.Find(catalog => catalog.ProductCatalogId == View.ProductCatalogId)
                select catalog).Single();

            var priceGroup = productCatalog.PriceGroup;

            var pricingService = ObjectFactory.Instance.Resolve<IPricingService>();
            var taxService = ObjectFactory.Instance.Resolve<ITaxService>();

            var category =
                Category.SingleOrDefault(x => x.CategoryId == View.CategoryId);

            // The query is deferred: prices and taxes are worked out when the repeater binds, and
            // GetProductPrice is called up to three times per product.
            var prods =
                from product in category.GetProducts()
                select
                        Tuple.Create(product.ProductId, View.CategoryId, product.Sku,
                                     (product.GetDescription() == null) ? "" : product.GetDescription().DisplayName,
                                     product.Name, priceGroup.Currency.ISOCode, product.ProductDefinition.Name,
                                     pricingService.GetProductPrice(product, productCatalog) != null
                                     ? pricingService.GetProductPrice(product, productCatalog).Price + (productCatalog.ShowPricesIncludingVAT ?
                                     taxService.CalculateTax(product, priceGroup,
                                     pricingService.GetProductPrice(product, productCatalog)).Value : 0) : (decimal?)null);

            ProductRepeater.DataSource = prods;
            ProductRepeater.DataBind();
        }
    }
}
