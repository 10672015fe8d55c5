/*
 * Adds a discount amount to each price from the base ProductPriceQuery by simulating a purchase.
 * For every price item it builds a throwaway PurchaseOrder holding one order line with quantity 1.
 * It then lets the discount service apply its awards to that order and sums the discounts recorded
 * on the line. CalculateDiscount calls these three steps in that fixed order, and each is a
 * separate virtual method that a subclass can replace.
 */
using System;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using System.Linq;
using ZenvaLix.Marketing;
using ZenvaLix.Runtime;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.NHibernate.Impl
{
    public class DiscountAppliedProductPriceQuery : ProductPriceQuery
    {
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        [Mandatory]
        public IDiscountService DiscountService { get; set; }

        [Mandatory]
        public ZenvaLix.Catalog.ITaxService TaxService { get; set; }

        public override ProductPriceQueryResult Execute(ProductPriceQueryArgs args)
        {
            var productsPriceQueryResult = base.Execute(args);
            foreach (var item in productsPriceQueryResult.Items)
            {
                // Amount is passed as the price excluding tax and quantity is fixed at 1, so
                // AmountOff is the discount on a single unit.
                item.AmountOff = CalculateDiscount(item.ProductGuid, item.Sku, item.VariantSku, item.CurrencyISOCode, item.Amount, item.TaxRate, 1);
            }

            return productsPriceQueryResult;
        }

        protected virtual decimal CalculateDiscount(Guid productGuid, string sku, string variantSku, string currencyISOCode, decimal listPriceExclTax, decimal taxRate, int quantity)
        {
            var temporaryPurchaseOrder = CreateTemporaryPurchaseOrder(sku, variantSku, currencyISOCode, listPriceExclTax, taxRate, quantity);

            ApplyAwards(temporaryPurchaseOrder);

            return GetTotalDiscount(temporaryPurchaseOrder);
        }

        protected virtual void ApplyAwards(PurchaseOrder temporaryPurchaseOrder)
        {
            DiscountService.ApplyAwards(temporaryPurchaseOrder);
        }

        protected virtual decimal GetTotalDiscount(PurchaseOrder temporaryPurchaseOrder)
        {
            // The order holds the single line added in CreateTemporaryPurchaseOrder. The result is
            // the sum of that line's AmountOffTotal values, or 0 when no discount was awarded.
            var orderLine = temporaryPurchaseOrder.OrderLines.First();
            return orderLine.Discounts.Sum(x => x.AmountOffTotal);
        }

        protected virtual PurchaseOrder CreateTemporaryPurchaseOrder(string sku, string variantSku, string currencyISOCode, decimal listPriceExclTax, decimal taxRate, int quantity)
        {
            // The order carries only a currency built from the ISO code, plus the current catalog
            // group from CatalogContext.
            var temporaryPurchaseOrder = new PurchaseOrder()
            {
                BillingCurrency = new Currency() { ISOCode = currencyISOCode },
                ProductCatalogGroup = CatalogContext.CurrentCatalogGroup
            };

            var orderLine = new OrderLine()
            {
                Sku = sku,
                VariantSku = variantSku,
                Price = listPriceExclTax,
                VAT = TaxService.CalculateTax(listPriceExclTax, taxRate),
                VATRate = taxRate,
                Quantity = quantity
            };

            temporaryPurchaseOrder.AddOrderLine(orderLine);

            return temporaryPurchaseOrder;
        }
    }
}
