/*
 * Turns raw price rows from a query into full price results: list price, discount and final price,
 * each split into amount excluding tax, tax and amount including tax. GetPrices runs
 * ProductPriceQuery with the caller's product and price group guids and maps each row through
 * MapResultItem. It then sets each row's MaximumQuantity so the rows form quantity tiers. Tax
 * comes from TaxService, given an amount and a rate. Both dependencies are marked Mandatory and
 * must be set before GetPrices runs; each step is virtual so a subclass can replace it.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Infrastructure.Components.Windsor;


namespace ZenvaLix.Catalog.Impl
{
    public class ProductPriceCalculationService : IProductPriceCalculationService
    {
        [Mandatory]
        public IQuery<ProductPriceQueryArgs, ProductPriceQueryResult> ProductPriceQuery { get; set; }

        [Mandatory]
        public ITaxService TaxService { get; set; }

        public virtual ProductPriceCalculationResult GetPrices(ProductPriceCalculationArgs args)
        {
            var productPriceResult = ProductPriceQueryResult(args);
            return MapResult(productPriceResult);
        }

        protected virtual ProductPriceQueryResult ProductPriceQueryResult(ProductPriceCalculationArgs args)
        {
            return ProductPriceQuery.Execute(new ProductPriceQueryArgs()
                       {
                           PriceGroupGuids = args.PriceGroupGuids,
                           ProductGuids = args.ProductGuids
                       });
        }
        
        protected virtual ProductPriceCalculationResult MapResult(ProductPriceQueryResult productPriceResult)
        {
            var productPriceCalculationResult = new ProductPriceCalculationResult();
            productPriceCalculationResult.Properties = productPriceResult.Properties;

            foreach (var priceItem in productPriceResult.Items)
            {
                var priceCalculationResultItem = MapResultItem(priceItem);
                productPriceCalculationResult.Items.Add(priceCalculationResultItem);
            }

            // Tier limits depend on the other rows of the same product and price group, so this
            // runs only after every item has been mapped.
            SetMaximumQuantityForAllTiers(productPriceCalculationResult);

            return productPriceCalculationResult;

        }

        /// <summary>
        /// Within each product and price group pair, rows are ordered by MinimumQuantity. Each
        /// row's maximum is one less than the next row's minimum, and the last row is open-ended at
        /// Int32.MaxValue. E.g. minimums 1, 10 and 50 give maximums 9, 49 and Int32.MaxValue. A
        /// lone row gets Int32.MaxValue, and two rows with the same minimum leave the first with a
        /// maximum one below its minimum.
        /// </summary>
        protected virtual void SetMaximumQuantityForAllTiers(ProductPriceCalculationResult result)
        {
            foreach (var tier in result.Items.OrderBy(x => x.MinimumQuantity).GroupBy(x => new { x.PriceGroupGuid, x.ProductGuid }))
            {
                for (int i = 0; i < tier.Count(); i++)
                {
                    if (i + 1 < tier.Count())
                    {
                        tier.ElementAt(i).MaximumQuantity = tier.ElementAt(i + 1).MinimumQuantity - 1;
                    }
                    else
                    {
                        tier.ElementAt(i).MaximumQuantity = Int32.MaxValue;
                    }
                }
            }
        }

        protected virtual ProductPriceCalculationResult.Item MapResultItem(ProductPriceQueryResult.Item priceItem)
        {
            var priceCalculationResultItem = new ProductPriceCalculationResult.Item();
            priceCalculationResultItem.Properties = priceItem.Properties;

            priceCalculationResultItem.ListPriceExclTax = priceItem.Amount;
            // Tax is worked out separately for list price, discount and final price, each from its
            // own amount excluding tax at the row's rate.
            priceCalculationResultItem.ListTax = CalculateTax(priceCalculationResultItem.ListPriceExclTax, priceItem.TaxRate);
            priceCalculationResultItem.ListPriceInclTax = priceCalculationResultItem.ListPriceExclTax + priceCalculationResultItem.ListTax;

            priceCalculationResultItem.DiscountExclTax = priceItem.AmountOff;
            priceCalculationResultItem.DiscountTax = CalculateTax(priceCalculationResultItem.DiscountExclTax, priceItem.TaxRate);
            priceCalculationResultItem.DiscountInclTax = priceCalculationResultItem.DiscountExclTax + priceCalculationResultItem.DiscountTax;

            // discount percentage calculation is based on the listprice 
            if (priceCalculationResultItem.ListPriceExclTax == 0)
            {
                // A zero list price would divide by zero below, so the percentage is set to 0
                // instead.
                priceCalculationResultItem.DiscountPercentage = 0;
            }
            else
            {
                // E.g. a discount of 25 on a list price of 200 gives 25 / 200 * 100 = 12.5; both
                // figures exclude tax.
                priceCalculationResultItem.DiscountPercentage = priceCalculationResultItem.DiscountExclTax / priceCalculationResultItem.ListPriceExclTax * 100;
            }

            // E.g. 200 - 25 = 175; nothing here clamps the result, so a discount above the list
            // price gives a negative price.
            priceCalculationResultItem.PriceExclTax = priceCalculationResultItem.ListPriceExclTax - priceCalculationResultItem.DiscountExclTax;
            priceCalculationResultItem.PriceTax = CalculateTax(priceCalculationResultItem.PriceExclTax, priceItem.TaxRate);
            priceCalculationResultItem.PriceInclTax = priceCalculationResultItem.PriceExclTax + priceCalculationResultItem.PriceTax;

            priceCalculationResultItem.Sku = priceItem.Sku;
            priceCalculationResultItem.VariantSku = priceItem.VariantSku;

            priceCalculationResultItem.PriceGroupGuid = priceItem.PriceGroupGuid;
            priceCalculationResultItem.ProductGuid = priceItem.ProductGuid;

            // MaximumQuantity is left unset here; SetMaximumQuantityForAllTiers fills it once all
            // rows exist.
            priceCalculationResultItem.MinimumQuantity = priceItem.MinimumQuantity;

            return priceCalculationResultItem;
        }

        /// <summary>
        /// Single point through which all three tax amounts are computed, so overriding it changes
        /// list, discount and final tax together.
        /// </summary>
        protected virtual decimal CalculateTax(decimal amount, decimal taxRate)
        {
            return this.TaxService.CalculateTax(amount, taxRate);
        }
    }
}
