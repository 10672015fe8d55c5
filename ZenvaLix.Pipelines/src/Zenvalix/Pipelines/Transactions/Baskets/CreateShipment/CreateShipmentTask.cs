/*
 * Builds or reuses a shipment on the request's purchase order and fills it from the request's
 * shipping method and address. With OverwriteExisting, a shipment whose address compares equal to
 * the requested one is reused; otherwise, or when none matches, a new one is attached to the
 * order. Its name and delivery note come from the method's description in the order's culture,
 * falling back to the current culture. The price comes from the method's price for the current
 * price group, and the finished shipment is also placed on the response.
 */
using System;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class CreateShipmentTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        private readonly ILocalizationContext _globalization;

        /// <summary>
        /// Set as a property rather than passed to the constructor. It must be set before Execute,
        /// which reads CurrentPriceGroup from it.
        /// </summary>
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        public CreateShipmentTask(ILocalizationContext globalization)
        {
            _globalization = globalization;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            Shipment shippingInfo = null;

            // The address match uses ==, so what counts as the same address depends on how
            // ShipmentAddress defines equality.
            if (subject.Request.OverwriteExisting)
                shippingInfo =
                    subject.Request.PurchaseOrder.Shipments.FirstOrDefault(
                        x => x.ShipmentAddress == subject.Request.ShippingAddress);

            if (shippingInfo == null)
            {
                shippingInfo = new Shipment();
                subject.Request.PurchaseOrder.AddShipment(shippingInfo);
            }

            shippingInfo.ShippingMethod = subject.Request.ShippingMethod;
            shippingInfo.ShipmentAddress = subject.Request.ShippingAddress;
            shippingInfo.PurchaseOrder = subject.Request.PurchaseOrder;
            shippingInfo.ShipmentName = GetShipmentName(subject.Request.ShippingMethod, subject.Request.PurchaseOrder);
            shippingInfo.CreatedOn = DateTime.Now;
            shippingInfo.DeliveryNote = GetShipmentDeliveryNote(subject.Request.ShippingMethod, subject.Request.PurchaseOrder);
            // Single throws if no price group, or more than one, has the current group's Guid.
            PriceGroup priceGroup = PriceGroup.All().Single(pg => pg.Guid == CatalogContext.CurrentPriceGroup.Guid);
            var shippingMethodPrice = subject.Request.ShippingMethod.GetPriceForPriceGroup(priceGroup);
            // A method with no price for this group ships for zero.
            shippingInfo.ShipmentPrice = shippingMethodPrice != null ? shippingMethodPrice.Price : decimal.Zero;
            subject.Response.Shipment = shippingInfo;

            return PipelineExecutionResult.Continue;
        }

        private string GetShipmentName(ShippingMethod shippingMethod, PurchaseOrder purchaseOrder)
        {
            // Example: an order culture of null with a current culture of "da-DK" looks up the
            // Danish description. An empty DisplayName there still falls back to the method's
            // Name.
            if (shippingMethod.HasDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode))
            {
                string shipmentName =
                    shippingMethod.GetDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode)
                        .DisplayName;
                if (!string.IsNullOrEmpty(shipmentName))
                    return shipmentName;
            }
            return shippingMethod.Name;
        }

        private string GetShipmentDeliveryNote(ShippingMethod shippingMethod, PurchaseOrder purchaseOrder)
        {
            // When there is no description for the culture, the note is an empty string instead of
            // null.
            return shippingMethod.HasDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode)
                ? shippingMethod.GetDescription(purchaseOrder.CultureCode ?? _globalization.CurrentCultureCode)
                    .DeliveryText
                : string.Empty;
        }
    }
}
