using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Basket
{
	/// <summary>
	/// Executes the task to calculate the total for all shipments
	/// </summary>
	public class CalculateShippingTotalForShipmentsTask : IPipelineTask<PurchaseOrder>
	{

		/// <summary>
		/// Executes the pipeline on specified PurchaseOrder
		/// </summary>
		/// <param name="purchaseOrder">The purchase order.</param>
		public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
		{
			// Runs after shipment tax is set, because Tax is part of each total.
			foreach (Shipment shipment in purchaseOrder.Shipments) {
				// A missing discount counts as zero. Example: price 10, discount 2, tax 1.6 gives
				// 9.6.
				Decimal totalAmount = shipment.ShipmentPrice - shipment.ShipmentDiscount.GetValueOrDefault(0) + shipment.Tax;

                //To avoid decimal precision problem in partial order refund #17447
			    shipment.ShipmentTotal = Math.Round(totalAmount, 4);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
