/*
 * Computes tax as an amount times the price group's VAT rate and returns Money in that group's
 * currency; the product overload only validates its arguments before delegating.
 */
namespace ZenvaLix.Catalog
{
    using System;
    using ZenvaLix.EntitiesV2;

    public class TaxService : ITaxService
    {
        public virtual Money CalculateTax(Product product, PriceGroup priceGroup, Money unitPrice)
        {
            if (priceGroup == null)
                throw new ArgumentNullException("priceGroup");
            
            if (product == null)
                throw new ArgumentNullException("product");
            
            // A null unit price raises ArgumentException, not ArgumentNullException.
            if (unitPrice == null)
                throw new ArgumentException("unitPrice");

            return CalculateTax(priceGroup, unitPrice);
        }

        public virtual Money CalculateTax(PriceGroup priceGroup, Money amount)
        {
            return new Money(CalculateTax(amount.Value, priceGroup.VATRate), priceGroup.Currency);
        }

        /// <summary>
        /// Plain multiplication with no rounding: an amount of 100 at a rate of 0.25 gives 25.
        /// </summary>
        public virtual decimal CalculateTax(decimal amount, decimal taxRate)
        {
            return amount*taxRate;
        }
    }
}
