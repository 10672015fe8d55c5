/*
 * Extends ProductPriceQuery by setting AmountOff on each returned price item to the discount the
 * discount service grants. For each item it builds a throwaway purchase order in the current
 * catalog group with one order line of quantity 1. DiscountService applies its awards to that
 * order, and the discounts on the line are summed. The protected virtual steps let a subclass
 * change how the order is built, how awards are applied or how the total is read.
 */
using System;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Marketing;

namespace ZenvaLix.NHibernate.Impl
{
    public class DiscountAppliedProductPriceQuery : ProductPriceQuery
    {
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        [Mandatory]
        public IDiscountService DiscountService { get; set; }

        [Mandatory]
        public ITaxService TaxService { get; set; }

        public override ProductPriceQueryResult Execute(ProductPriceQueryArgs args)
        {
            // Prices are loaded by the base query first, and only AmountOff is changed afterwards.
            var result = base.Execute(args);

            foreach (var item in result.Items)
            {
                item.AmountOff = CalculateDiscount(item.ProductGuid, item.Sku, item.VariantSku, item.CurrencyISOCode, item.Amount, item.TaxRate, 1);
            }

            return result;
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
            // The order holds exactly one line, so First() is that line. The AmountOffTotal of all
            // its discounts is added up, which gives 0 when no discount applied.
            return temporaryPurchaseOrder.OrderLines.First().Discounts.Sum(x => x.AmountOffTotal);
        }

        protected virtual PurchaseOrder CreateTemporaryPurchaseOrder(string sku, string variantSku, string currencyISOCode, decimal listPriceExclTax, decimal taxRate, int quantity)
        {
            // The catalog group is matched by Guid against CatalogContext.CurrentCatalogGroup, and
            // Single throws unless exactly one group matches.
            var temporaryPurchaseOrder = new PurchaseOrder
            {
                BillingCurrency = new Currency { ISOCode = currencyISOCode },
                ProductCatalogGroup = ProductCatalogGroup.All().Single(c => c.Guid == CatalogContext.CurrentCatalogGroup.Guid)
            };
            // Price is the list price excluding tax, and VAT comes from TaxService for that price
            // and rate, so awards are evaluated against the amounts the base query reported.
            var orderLine = new OrderLine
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
