using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Tax service used to calculate tax for products and order lines. Use this service to calculate tax consistently across your store.
    /// </summary>
    public interface ITaxService
    {
        /// <summary>
        /// Calculates the tax.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="priceGroup">The price group.</param>
        /// <param name="unitPrice">The unit price.</param>
        /// <returns>Returns a money object of tax for the given product.</returns>
        Money CalculateTax(Product product, PriceGroup priceGroup, Money unitPrice);

        /// <summary>
        /// Calculates the tax.
        /// </summary>
        /// <param name="priceGroup">The price group.</param>
        /// <param name="amount">The amount.</param>
        /// <returns>Returns a money object of tax for the given amount in the given price group.</returns>
        Money CalculateTax(PriceGroup priceGroup, Money amount);

        /// <summary>
        /// Calculates the tax.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="taxRate">The tax rate in percent: eg. 10 not 1.10.</param>
        /// <returns>Returns a decimal of the tax for the amount.</returns>
        decimal CalculateTax(decimal amount, decimal taxRate);
    }
}
