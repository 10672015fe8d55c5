/*
 * Writes a shipment's values into a data dictionary: its own fields under Shipment ids, then its
 * address through AddressFields, so a shipment address uses the same keys and ids as a billing
 * address.
 */
using System.Collections.Generic;
using ZenvaLix.Transactions.Orders.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Shipment;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills a shipment's values under the keys ShipmentMetaMapper describes, with its guid.
    /// </summary>
    public class OrderShipmentsDataMapper
    {
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, Shipment item)
        {
            data["guid"] = item.Guid;
            data["shipmentName"] = BuiltInFields.Value(Ids.ShipmentName, item.ShipmentName);
            // Sent as a selection: the method's name as the value and its guid in Selected; a
            // shipment without a method gives a null value and an empty selection.
            data["shippingMethod"] = BuiltInFields.Selection(Ids.ShippingMethod, item.ShippingMethod?.Name, item.ShippingMethod?.Guid);
            // The key deliveryNote takes its value from the shipment's DeliveryNotes.
            data["deliveryNote"] = BuiltInFields.Value(Ids.DeliveryNote, item.DeliveryNotes);
            data["trackAndTrace"] = BuiltInFields.Value(Ids.TrackAndTrace, item.TrackAndTrace);
            // The shipment's address has no note, so nothing is written under the note key.
            AddressFields.Write(data, item.FirstName, item.LastName, item.Email, item.PhoneNumber, item.MobilePhoneNumber,
                item.CompanyName, item.Attention, item.Line1, item.Line2, item.PostalCode, item.City, item.State, item.Country);

            return data;
        }
    }
}
