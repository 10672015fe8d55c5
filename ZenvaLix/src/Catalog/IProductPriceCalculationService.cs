using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Calculates prices for a product being added to existing order lines, so award thresholds can
    /// be checked before the add.
    /// </summary>
    public interface IProductPriceCalculationService
    {
        /// <summary>
        /// Used if the product is being added to an existing orderline to calculate the expected new UnitPrice and Total.
        /// Primarily used in pricing for qualifying for award thresholds.
        /// </summary>
        /// <param name="args">Useful properties include Product, UnitPrice, PriceGroup, OrderLines</param>
        /// <returns></returns>
        ProductPriceCalculationResult GetPrices(ProductPriceCalculationArgs args);
    }
}
