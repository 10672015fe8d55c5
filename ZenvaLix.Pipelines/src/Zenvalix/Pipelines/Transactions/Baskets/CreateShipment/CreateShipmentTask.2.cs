/*
 * Creates a shipment, or reuses one, on the request's purchase order and fills it from the
 * request. It sets the method, the address, a back-reference to the order, a localized name and
 * delivery note, the creation time and a price for the catalog's current price group. The shipment
 * ends up in Response.Shipment, where later tasks, such as the one that copies order lines into
 * it, pick it up. Name and delivery note come from the shipping method's description in the
 * order's culture, or in the current culture when the order has none.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines.CreateShipment;
using ZenvaLix.Runtime;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class CreateShipmentTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        private readonly ILocalizationContext _globalization;

        /// <summary>
        /// Must be set before Execute runs, because Execute reads CurrentPriceGroup from it to
        /// price the shipping method.
        /// </summary>
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        public CreateShipmentTask(ILocalizationContext globalization)
        {
            _globalization = globalization;
        }
        
        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            Shipment shipment = null;
            // With OverwriteExisting, a shipment on an equal ShipmentAddress is reused and its
            // fields are overwritten. Without the flag, or when nothing matches, a new shipment is
            // added to the order.
            if (subject.Request.OverwriteExisting)
            { 
                shipment = subject.Request.PurchaseOrder.Shipments.FirstOrDefault(x => x.ShipmentAddress == subject.Request.ShippingAddress); 
            }

            if (shipment == null) 
            {
                shipment = new Shipment();
                subject.Request.PurchaseOrder.AddShipment(shipment);
            }

            shipment.ShippingMethod = subject.Request.ShippingMethod;
            shipment.ShipmentAddress = subject.Request.ShippingAddress;
            shipment.PurchaseOrder = subject.Request.PurchaseOrder;
            shipment.ShipmentName = GetShipmentName(subject.Request.ShippingMethod, subject.Request.PurchaseOrder);
            shipment.CreatedOn = DateTime.Now;
            shipment.DeliveryNote = GetShipmentDeliveryNote(subject.Request.ShippingMethod, subject.Request.PurchaseOrder);

            // When the method has no price for the current price group, the shipment price becomes
            // zero rather than raising an error.
            var shippingMethodPriceForPriceGroup = subject.Request.ShippingMethod.GetPriceForPriceGroup(CatalogContext.CurrentPriceGroup);
            shipment.ShipmentPrice = shippingMethodPriceForPriceGroup != null ? shippingMethodPriceForPriceGroup.Price : decimal.Zero;

            subject.Response.Shipment = shipment;

            return new PipelineExecutionResult();
        }

        /// <summary>
        /// Example: the order's CultureCode is null and the current culture is en-GB. If the method
        /// has an en-GB description with a non-empty DisplayName, that name is used; otherwise the
        /// method's own Name is used.
        /// </summary>
        private string GetShipmentName(ShippingMethod shippingMethod, PurchaseOrder purchaseOrder)
        {
            if (shippingMethod.HasDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode))
            {
                //we only name the shipment with a custom description if its defined in a culture specified, fallback to system culture
                string displayName = shippingMethod.GetDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode).DisplayName;
                if (!string.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
            }
            return shippingMethod.Name;
        }


        private string GetShipmentDeliveryNote(ShippingMethod shippingMethod, PurchaseOrder purchaseOrder)
        {
            if (shippingMethod.HasDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode))
            {
                return shippingMethod.GetDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode).DeliveryText;
            }

            return string.Empty;
        }
    }
}
