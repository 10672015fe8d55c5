/*
 * Computes shipping tax and tax rate for each shipment of a purchase order, using a default price
 * group chosen to match the billing currency. It reads each shipment's ShipmentPrice and
 * ShipmentDiscount as they stand, so anything that sets the shipment price must run before this
 * task. The tax service does the calculation and the rounding service rounds the result.
 */
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Orders
{
    public class CalculateShippingTaxForShipmentsWithDefaultPriceGroupForStoreTask :
        IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        private ITaxService TaxService { get; }

        public CalculateShippingTaxForShipmentsWithDefaultPriceGroupForStoreTask(ITaxService taxService, IRoundingService roundingService)
        {
            _roundingService = roundingService;
            TaxService = taxService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            var defaultPriceGroup = subject.ProductCatalogGroup.ShippingMethods.Select(
                x =>
                x.ShippingMethodPrices.FirstOrDefault(
                    y => y.PriceGroup.Currency == subject.BillingCurrency)).FirstOrDefault()?.PriceGroup;

            foreach (var shipment in subject.Shipments)
            {
                ShippingMethodPrice priceForPriceGroup = shipment.ShippingMethod.GetPriceForPriceGroup(defaultPriceGroup);

                // No price for the group, which includes the case of a null default group passed
                // in, clears both tax and rate to zero.
                if (priceForPriceGroup == null)
                {
                    shipment.Tax = 0M;
                    shipment.TaxRate = 0M;
                }
                else
                {
                    PriceGroup priceGroup = priceForPriceGroup.PriceGroup;

                    // A price without a price group leaves the shipment's existing tax values
                    // unchanged rather than zeroing them.
                    if (priceGroup == null) continue;

                    shipment.TaxRate = priceGroup.VATRate;

                    // The taxable amount is the price less any discount, in the group's currency.
                    // For example, a price of 10 with a discount of 2 sends 8 to the tax service,
                    // while a null discount counts as 0.
                    var priceMinusDiscounts = new Money(shipment.ShipmentPrice - (shipment.ShipmentDiscount.HasValue ? shipment.ShipmentDiscount.Value : 0), priceGroup.Currency.ISOCode);

                    var commerceAmount = TaxService.CalculateTax(priceGroup, priceMinusDiscounts);

                    shipment.Tax = _roundingService.Round(commerceAmount.Value);
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
