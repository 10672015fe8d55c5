using System;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Basket
{
	/// <summary>
	/// Executes the task to calculate the tax for all shipments
	/// </summary>
	public class CalculateShippingTaxForShipmentsTask : IPipelineTask<PurchaseOrder>
	{

		/// <summary>
		/// Gets or sets the taxservice to use
		/// </summary>
		/// <value>The taxservice.</value>
		private ITaxService TaxService { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculateShippingTaxForShipmentsTask" /> class.
		/// </summary>
		public CalculateShippingTaxForShipmentsTask(ITaxService taxService)
		{
			TaxService = taxService;
		}

		/// <summary>
		/// Executes the pipeline on specified PurchaseOrder
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
		{
			foreach (Shipment shipment in purchaseOrder.Shipments)
			{
				var shippingMethod = shipment.ShippingMethod;
                var priceForCurrency = shippingMethod.GetPriceForCurrency(purchaseOrder.BillingCurrency);

				// Shipments with no price in the billing currency, or no price group, keep their
				// earlier Tax and TaxRate.
				if (priceForCurrency != null)
				{
					var shippingMethodPriceGroup = priceForCurrency.PriceGroup;

					if (shippingMethodPriceGroup != null)
					{
                        shipment.TaxRate = shippingMethodPriceGroup.VATRate;
						// Tax is charged on the price after discount. Example: price 10, discount
						// 2 gives a base of 8.
						Decimal discount = shipment.ShipmentPrice - (shipment.ShipmentDiscount.HasValue ? shipment.ShipmentDiscount.Value : 0);
						// Uses the price group's currency, not the order's billing currency.
						var money = new Money(discount, shippingMethodPriceGroup.Currency);
						Money tax = TaxService.CalculateTax(shippingMethodPriceGroup, money);

                        // Rounded to 4 places, the same precision the totals use.
                        shipment.Tax = Math.Round(tax.Value, 4);
					}
				}
			}

			return PipelineExecutionResult.Success;
		}
	}
}
