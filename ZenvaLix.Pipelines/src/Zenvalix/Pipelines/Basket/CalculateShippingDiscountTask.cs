/*
 * Computes each shipment's ShipmentDiscount in two passes. First, each distinct discount attached
 * to shipments is split across the shipments carrying it, in proportion to their ShipmentPrice.
 * Then the remaining discount left by earlier tasks is added to shipments in list order, each
 * capped at its price. Whatever cannot be absorbed is stored back as the remaining discount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines.Basket.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateShippingDiscountTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Reset so that a rerun does not add onto earlier results.
            purchaseOrder.Shipments.ForEach(x => x.ShipmentDiscount = 0);
            
            foreach(Discount shippingDiscount in purchaseOrder.Shipments.SelectMany(x=> x.Discounts).Distinct())
            {
                decimal totalShipmentPriceForDiscount = purchaseOrder.Shipments.Where(x => x.Discounts.Contains(shippingDiscount)).Sum(x => x.ShipmentPrice);
                foreach (Shipment shipment in purchaseOrder.Shipments.Where(x => x.Discounts.Contains(shippingDiscount)))
                {
                    // Example: a discount of 10 on shipments priced 30 and 10 gives them 7.5 and
                    // 2.5; a zero price total gives every share 0.
                    decimal percentageOfTotal = totalShipmentPriceForDiscount > 0 ? shipment.ShipmentPrice/totalShipmentPriceForDiscount : 0m;
                    shipment.ShipmentDiscount += (shippingDiscount.AmountOffTotal * percentageOfTotal);
                }
            }

            decimal remainingDiscount = purchaseOrder.GetRemainingDiscount();
            foreach (Shipment shipment in purchaseOrder.Shipments)
            {
                // Once the remainder becomes zero or negative, later shipments receive nothing
                // from it.
                if(remainingDiscount > 0)
                {
                    shipment.ShipmentDiscount += remainingDiscount;
                    // The new remainder is the discount in excess of this shipment's price: a
                    // price of 8 with a discount of 11 leaves 3 for the next shipment, while a
                    // price of 8 with a discount of 5 gives −3.
                    remainingDiscount = (shipment.ShipmentPrice - shipment.ShipmentDiscount.GetValueOrDefault(0))*-1;
                }
                
                if (shipment.ShipmentDiscount > shipment.ShipmentPrice)
                {
                    shipment.ShipmentDiscount = shipment.ShipmentPrice;
                }

            }
            foreach (Shipment shipment in purchaseOrder.Shipments)
            {
                shipment.ShipmentDiscount = Math.Round(shipment.ShipmentDiscount.GetValueOrDefault(0), 4);
            }
            // With no shipments, or a remainder that was not positive, the value read from the
            // order is stored back unchanged.
            purchaseOrder.SetRemainingDiscount(remainingDiscount);
            return PipelineExecutionResult.Success;
        }
    }
}
