/*
 * Computes each shipment's tax rate and tax from the price its shipping method has for the current
 * price group. The tax is charged on the shipment price after its discount.
 */
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateShippingTaxForShipmentsTask : IPipelineTask<PurchaseOrder>
    {
        [Mandatory]
        public IRepository<PriceGroup> PriceGroupRepository { get; set; }

        private readonly IRoundingService _roundingService;

        /// <summary>
        /// Private and set only by the constructor, unlike the two Mandatory properties, which are
        /// assigned from outside.
        /// </summary>
        private ITaxService TaxService { get; set; }

        [Mandatory]
        public ZenvaLix.Runtime.ICatalogContext CatalogContext { get; set; }

        public CalculateShippingTaxForShipmentsTask(ITaxService taxService, IRoundingService roundingService)
        {
            _roundingService = roundingService;
           TaxService = taxService;
        }

        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Single throws unless exactly one stored price group matches the current catalog
            // price group's Guid.
            var priceGroup = PriceGroupRepository.Select().Single(pg => pg.Guid == CatalogContext.CurrentPriceGroup.Guid);
            foreach(Shipment shipment in purchaseOrder.Shipments)
            {
                ShippingMethodPrice priceForCurrentPriceGroup = shipment.ShippingMethod.GetPriceForPriceGroup(priceGroup);

                // Without a price for this group, the shipment is treated as untaxed, with both
                // tax and rate set to zero.
                if (priceForCurrentPriceGroup == null)
                {
                    shipment.Tax = 0;
                    shipment.TaxRate = 0;
                }
                else
                {
                    PriceGroup shippingMethodPriceGroup = priceForCurrentPriceGroup.PriceGroup;

                    // When the price has no price group, Tax and TaxRate are left as they were.
                    if (shippingMethodPriceGroup != null)
                    {
                        shipment.TaxRate = shippingMethodPriceGroup.VATRate;
                        // Example: price 50 and discount 10 give a taxable 40 in the price group's
                        // currency. A missing discount counts as 0.
                        var amount = new Money(shipment.ShipmentPrice - (shipment.ShipmentDiscount.HasValue?shipment.ShipmentDiscount.Value:0),shippingMethodPriceGroup.Currency.ISOCode);
                        var tax = TaxService.CalculateTax(shippingMethodPriceGroup, amount);
                        shipment.Tax = _roundingService.Round(tax.Value);
                    }
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
