/*
 * Computes each order line's VAT through the tax service and rounds it. The order's products are
 * loaded once, and each line is matched to a product by Sku and VariantSku. A line with a matching
 * product is taxed with that product; otherwise it is taxed by price group alone, and a null
 * result falls back to zero in the billing currency. The price group carries the line's current
 * VATRate, so a rate set by an earlier task feeds into this calculation.
 */
using System.Linq;
using ZenvaLix;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    /// <summary>
    /// This tasks will calculate VAT on orderLine
    /// </summary>
    public class CalculateOrderLineTaxTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;
        private ITaxService TaxService { get; set; }
        private IRepository<Product> ProductRepository { get; set; }

        public CalculateOrderLineTaxTask(ITaxService taxService, IRepository<Product> productRepository, IRoundingService roundingService)
        {
            _roundingService = roundingService;
            TaxService = taxService;
            ProductRepository = productRepository;
        }

        public PipelineExecutionResult Execute(PurchaseOrder order)
        {
            // One query fetches all products on the order, and each line then searches this result
            // in memory instead of querying per line.
            var products =
                ProductRepository.Select(new ProductsOnOrderQuery(order));

            foreach (var orderLine in order.OrderLines)
            {
                PriceGroup pg = new PriceGroup
                {
                    Currency = order.BillingCurrency,
                    VATRate = orderLine.VATRate
                };
                var grossPrice = orderLine.Price - orderLine.UnitDiscount ?? 0;
                var grossMoney = new Money(grossPrice, order.BillingCurrency);
                
                var product = products.FirstOrDefault(x => x.Sku == orderLine.Sku && x.VariantSku == orderLine.VariantSku);
                // The zero fallback applies only to the call without a product; the result of the
                // product call is used as returned.
                var calculatedTax = product != null ? TaxService.CalculateTax(product, pg, grossMoney) : (TaxService.CalculateTax(pg, grossMoney) ?? new Money(0, order.BillingCurrency));
                
                orderLine.VAT = _roundingService.Round(calculatedTax.Value);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
