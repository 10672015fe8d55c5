/*
 * Computes each order line's per-unit tax from its unit price minus its unit discount, in the
 * order's billing currency at the line's VAT rate, through the injected tax service. Products on
 * the order are loaded once and matched to lines by both Sku and VariantSku. A matched product
 * goes to the product-aware CalculateTax overload; otherwise the overload taking only the price
 * group and amount is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderLineTaxTask : IPipelineTask<PurchaseOrder>
    {
        public CalculateOrderLineTaxTask(ITaxService taxService, IRepository<Product> productRepository)
        {
            TaxService = taxService;
            ProductRepository = productRepository;
        }

        private ITaxService TaxService { get; set; }
        private IRepository<Product> ProductRepository { get; set; }

        public PipelineExecutionResult Execute(PurchaseOrder order)
        {
            IEnumerable<Product> products = ProductRepository.Select(new ProductsOnOrderQuery(order));
            foreach (OrderLine orderLine in order.OrderLines)
            {
                PriceGroup priceGroup = new PriceGroup {Currency = order.BillingCurrency, VATRate = orderLine.VATRate};

                decimal? discountedPrice = orderLine.Price - orderLine.UnitDiscount;

                var money = new Money(discountedPrice ?? 0m, order.BillingCurrency);
                Money tax;
                // If no product matches, the product-less overload is used, and a null result from
                // it counts as zero tax.
                Product product = products.FirstOrDefault(x => x.Sku == orderLine.Sku && x.VariantSku == orderLine.VariantSku);
                    
                if (product != null)
                    tax = TaxService.CalculateTax(product, priceGroup, money);
                else
                    tax = TaxService.CalculateTax(priceGroup, money) ?? new Money(0, order.BillingCurrency);
                                    
                // The stored VAT is per unit; CalculateOrderLineTotalsTask and
                // CalculateOrderVatTotalTask multiply it by Quantity.
                orderLine.VAT = Math.Round(tax.Value, 4);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
