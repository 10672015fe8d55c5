using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Used for determining what price a product has on a <see cref="ProductCatalog"/>.
    /// </summary>
    /// <example>
    /// public decimal GetProductPrice(ProductCatalog catalog, Product product)
    /// {
    ///     PricingService service = new PricingService();
    ///     return service.GetProductPrice(catalog, product);
    /// }
    /// </example>
    public class PricingService
    {
        /// <summary>
        /// Gets the price of a product based on the catalog <see cref="PriceGroup"/> VAT and the 
        /// <see cref="ProductCatalog.ShowPricesIncludingVAT"/>.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        public decimal? GetProductPrice(ProductCatalog catalog, Product product)
        {
            // The catalog flag is read once here and passed on as a fixed choice of always or
            // never.
            return GetProductPrice(catalog, product, catalog.ShowPricesIncludingVAT);
        }

        /// <summary>
        /// Gets the price for a product based on the catalog <see cref="PriceGroup"/> VAT and the value of <paramref name="includeVat"/>
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="product"></param>
        /// <param name="includeVat"></param>
        /// <returns></returns>
        public decimal? GetProductPrice(ProductCatalog catalog, Product product, bool includeVat)
        {
            // true maps to AlwaysInclude and false to NeverInclude, so this overload never defers
            // to the catalog setting.
            return GetProductPrice(catalog, product, includeVat ? VatCalculationMode.AlwaysInclude : VatCalculationMode.NeverInclude);
        }

        /// <summary>
        /// Gets the price for a product based on the catalog <see cref="PriceGroup"/> VAT and the value of <paramref name="vatCalculationMode"/>
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="product"></param>
        /// <param name="vatCalculationMode"></param>
        /// <returns></returns>
        public decimal? GetProductPrice(ProductCatalog catalog, Product product, VatCalculationMode vatCalculationMode)
        {

            PriceGroup priceGroup = catalog.PriceGroup;

            // get the price for the product.
            PriceGroupPrice price = product.GetPrice(priceGroup);

            // Only variants fall back to the parent, and the parent's price is looked up in the
            // same catalog price group, never in another group.
            if (price == null && product.IsVariant)
            {
                // try the parent product's price
                Product parentProduct = product.ParentProduct;
                if (parentProduct != null)
                    price = parentProduct.GetPrice(priceGroup);
            }

            // A price row that exists but holds no value gives null rather than zero, so callers
            // can tell a missing price from a free product. The parent is only tried when the
            // variant has no row at all; a variant row with an empty Price stops the fallback and
            // still yields null.
            if (price != null && price.Price.HasValue)
                return GetProductPrice(catalog, priceGroup, product, price, vatCalculationMode);
            else
                return null;
        }

        /// <summary>
        /// Gets the price for a product based on the catalog <see cref="PriceGroup"/> VAT and the value of <paramref name="vatCalculationMode"/>
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="priceGroup"></param>
        /// <param name="product"></param>
        /// <param name="price"></param>
        /// <param name="vatCalculationMode"></param>
        /// <returns></returns>
        public decimal? GetProductPrice(ProductCatalog catalog, PriceGroup priceGroup, Product product, PriceGroupPrice price, VatCalculationMode vatCalculationMode)
        {
            // This overload is public, so a null price gives null here too. A price whose Price
            // has no value would throw on .Value below, so callers must check HasValue first as
            // the overload above does.
            if (price == null) return null;

            decimal? result = 0;

            switch (vatCalculationMode)
            {
                case VatCalculationMode.CatalogDependent:
                    if (catalog.ShowPricesIncludingVAT)
                        result = price.Price.Value * (1 + priceGroup.VATRate);
                    else
                        result = price.Price.Value;
                    break;

                case VatCalculationMode.AlwaysInclude:
                    // VATRate is a fraction, not a percent: a price of 100 with a rate of 0.25
                    // gives 100 * 1.25 = 125. No rounding is applied, so the result keeps every
                    // decimal place of the product.
                    result = price.Price.Value * (1 + priceGroup.VATRate);
                    break;

                case VatCalculationMode.NeverInclude:
                    result = price.Price.Value;
                    break;

                default:
                    // A value cast to VatCalculationMode outside the three named members ends up
                    // here instead of silently returning the unchanged price.
                    throw new ArgumentOutOfRangeException("vatCalculationMode");
            }

            return result;
        }
    }

    /// <summary>
    /// Represents whether a <see cref="PricingService"/> should include vat in the price calculation or if it should depend on the 
    /// <see cref="ProductCatalog.ShowPricesIncludingVAT"/>.
    /// </summary>
    public enum VatCalculationMode
    {
        /// <summary>
        /// The calculation is dependent on the <see cref="ProductCatalog.ShowPricesIncludingVAT"/> value.
        /// </summary>
        CatalogDependent,
        /// <summary>
        /// The price is going to be calculated including VAT, by using the formula: (price * (1 + VATRate))
        /// </summary>
        AlwaysInclude,
        /// <summary>
        /// The price is always going to be calculated without including VAT.
        /// </summary>
        NeverInclude
    }
}
