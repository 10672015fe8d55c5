using System;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Runtime;

namespace ZenvaLix.Api
{
    /// <summary>
    /// Representation of different prices, that a product has
    /// </summary>
    [Obsolete("Use IProductPriceCalculationService instead.")]
    public class PriceCalculation
    {
        /// <summary>
        /// Your price
        /// </summary>
        public Price YourPrice { get; set; }

        /// <summary>
        /// List price
        /// </summary>
        public Price ListPrice { get; set; }

        /// <summary>
        /// Any applicable discounts, according to discountService.
        /// </summary>
        public Price Discount { get; set; }

        /// <summary>
        /// Your tax value booked in your catalogs currency.
        /// </summary>
        public Money YourTax { get; set; }

        /// <summary>
        /// Shows wether or not discount is in play
        /// </summary>
        public bool IsDiscounted
        {
            get
            {
                // False when Discount or its Amount is null. A negative discount also counts as
                // not discounted.
                return Discount != null && Discount.Amount != null ? Discount.Amount.Value > 0 : false;
            }
        }

        /// <summary>
        /// Calculates the different prices, for a given product in de specified catalog
        /// The prices, will be calculated using the list price as baseline, and then substract any price using the discount service.
        /// Your price will be the list price - discount
        /// </summary>
        /// <param name="discountService"></param>
        /// <param name="pricingService"></param>
        /// <param name="taxService"></param>
        /// <param name="catalogContext"></param>
        /// <param name="product">The product, from which to calculate the prices</param>
        /// <param name="priceGroup">The pricegroup from which to search for prices</param>
        /// <param name="includeTaxInAmount">If true, the Amount of the Price objects will include tax - otherwise, the Amount will exclude tax.</param>
        public PriceCalculation(
            IDiscountService discountService, 
            IPricingService pricingService, 
            ITaxService taxService,
            ICatalogContext catalogContext,
            Product product, 
            PriceGroup priceGroup,
            bool includeTaxInAmount)
        {
            // If there is no list price or no price group, every property stays null and nothing
            // else is calculated.
            Money listPrice = pricingService.GetProductPrice(product, priceGroup);
            if(listPrice != null && priceGroup != null)
            {
                Money listTax = taxService.CalculateTax(product, priceGroup, listPrice);

                // A price with no currency falls back to the first currency from Currency.All.
                Currency currency = listPrice.Currency ?? Currency.All().First();

                Money dialectListPrice = new Money(listPrice.Value, currency);
                ListPrice = new Price
                {
                    AmountExclTax = dialectListPrice,
                    AmountInclTax = dialectListPrice + listTax,
                };
                // Amount is a reference to either the incl. or excl. tax value, depending on the
                // catalog setting.
                ListPrice.Amount = includeTaxInAmount ? ListPrice.AmountInclTax : ListPrice.AmountExclTax;

                // The discount comes from running the real award rules on a one-line dummy order.
                Money discount = new Money(GetDiscount(catalogContext, discountService, taxService, priceGroup, product, listPrice), currency);
                Money discountTax = taxService.CalculateTax(product, priceGroup, discount);

                Discount = new Price();
                Discount.AmountExclTax = discount;
                Discount.AmountInclTax = discount + discountTax;
                Discount.Amount = includeTaxInAmount ? Discount.AmountInclTax : Discount.AmountExclTax;

                // Tax is recomputed from the net price rather than subtracted, matching how the
                // other amounts are found.
                Money yourListPrice = dialectListPrice - discount;
                Money yourTax = taxService.CalculateTax(product, priceGroup, yourListPrice);

                YourPrice = new Price();
                YourPrice.AmountExclTax = yourListPrice;
                YourPrice.AmountInclTax = yourListPrice + yourTax;
                YourPrice.Amount = includeTaxInAmount ? YourPrice.AmountInclTax : YourPrice.AmountExclTax;
                YourTax = yourTax;
            }
        }

        /// <summary>
        /// Calculates the different prices, for a given product in de specified catalog
        /// The prices, will be calculated using the list price as baseline, and then substract any price using the discount service.
        /// Your price will be the list price - discount
        /// </summary>
        /// <param name="discountService"></param>
        /// <param name="pricingService"></param>
        /// <param name="taxService"></param>
        /// <param name="catalogContext"></param>
        /// <param name="product">The product, from which to calculate the prices</param>
        /// <param name="catalog">The catalog from where the pricegroup should be retrieved. If catalog is null, catalogContext.CurrentPriceGroup is used.</param>
        public PriceCalculation(
            IDiscountService discountService,
            IPricingService pricingService,
            ITaxService taxService,
            ICatalogContext catalogContext,
            Product product, 
            ProductCatalog catalog)
            : this(discountService, pricingService, taxService, catalogContext, product, catalog != null ? catalog.PriceGroup : catalogContext.CurrentPriceGroup, 
                catalog != null ? catalog.ShowPricesIncludingVAT : catalogContext.CurrentCatalog.ShowPricesIncludingVAT)
        {

        }

        /// <summary>
        /// Calculates the different prices, for a given product in de specified catalog
        /// The prices, will be calculated using the list price as baseline, and then substract any price using the discount service.
        /// Your price will be the list price - discount
        /// </summary>
        /// <param name="product">The product, from which to calculate the prices</param>
        /// <param name="catalog">The catalog from where the pricegroup should be retrieved. If catalog is null, catalogContext.CurrentPriceGroup is used.</param>
        public PriceCalculation(Product product, ProductCatalog catalog)
            : this(ObjectFactory.Instance.Resolve<IDiscountService>(), ObjectFactory.Instance.Resolve<IPricingService>(), ObjectFactory.Instance.Resolve<ITaxService>(), 
                                ObjectFactory.Instance.Resolve<ICatalogContext>(), product, catalog)
        {

        }

        /// <summary>
        /// Calculates the discount for a given product and price group.
        /// </summary>
        /// <param name="catalogContext"> </param>
        /// <param name="discountService">An object implementing IDiscountService</param>
        /// <param name="taxService"></param>
        /// <param name="priceGroup">The price group to use for discounts.</param>
        /// <param name="product">The product to get discounts for.</param>
        /// <param name="productPrice">The product price.</param>
        /// <returns>
        /// Returns total discount as a <see cref="decimal"/> whether or not one or more applies.
        /// </returns>
        public decimal GetDiscount(ICatalogContext catalogContext, IDiscountService discountService, ITaxService taxService, 
            PriceGroup priceGroup, Product product, Money productPrice)
        {
            // Throws on a missing price group or currency, because the dummy order needs a billing
            // currency.
            Guard.Against.Null(priceGroup, "Supplied price group cannot be null.");
            Guard.Against.Null(priceGroup.Currency, "Price group {0} has no currency assigned.".FormatWith(priceGroup.Name));

            // a purchase order should have the correct billing currency
            PurchaseOrder purchaseOrder = new PurchaseOrder();
            purchaseOrder.BillingCurrency = priceGroup.Currency;
            purchaseOrder.ProductCatalogGroup = catalogContext.CurrentCatalogGroup;

            // Quantity 1, so the sum of AmountOffTotal is the discount for one unit.
            OrderLine orderLine = new OrderLine
            {
                Sku = product.Sku,
                VariantSku = product.VariantSku,
                Price = productPrice.Value,
                VAT = taxService.CalculateTax(product, priceGroup, productPrice).Value,
                VATRate = priceGroup.VATRate,
                Quantity = 1
            };

            // The line must be on the order before ApplyAwards, or no discount reaches it.
            purchaseOrder.AddOrderLine( orderLine );

            discountService.ApplyAwards(purchaseOrder);

            return orderLine.Discounts.Sum(x => x.AmountOffTotal);
        }

        /// <summary>
        /// Represents a price in a given currency.
        /// </summary>
        public class Price
        {
            /// <summary>
            /// The amount, including or excluding tax depending on the catalog setting
            /// </summary>
            public Money Amount { get; set; }

            /// <summary>
            /// The amount excluding tax
            /// </summary>
            public Money AmountExclTax { get; set; }

            /// <summary>
            /// The amount including tax
            /// </summary>
            public Money AmountInclTax { get; set; }
        }
    }
}
