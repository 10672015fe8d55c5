/*
 * Builds shipment metadata from the base entity fields, four built-in shipment fields and whatever
 * AddressFields contributes. The shipping method field is an enum. Its options are read from the
 * shipping method repository each time a definition is mapped, so newly added or deleted methods
 * show up without a restart.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.SystemHttp.Mappers;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Shipment;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of an order's shipments, which the shipment update reads.
    /// </summary>
    public class ShipmentMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            // These assignments come after the base call, so they replace any base fields with the
            // same keys.
            fields["shipmentName"] = BuiltInFields.Describe(Ids.ShipmentName, "Shipment name", Constants.Editors.ShortTextEditor);
            fields["shippingMethod"] = BuiltInFields.Describe(Ids.ShippingMethod, "Shipping method", Constants.Editors.Enum, true, ShippingMethodOptions());
            fields["deliveryNote"] = BuiltInFields.Describe(Ids.DeliveryNote, "Delivery note", Constants.Editors.LongTextEditor);
            fields["trackAndTrace"] = BuiltInFields.Describe(Ids.TrackAndTrace, "Track and trace", Constants.Editors.ShortTextEditor);
            AddressFields.Describe(fields);

            return fields;
        }

        /// <summary>
        /// Shipping methods not flagged Deleted, by name.
        /// </summary>
        private static IEnumerable<Option> ShippingMethodOptions()
        {
            // The repository Select takes a predicate, so it keeps the methods not flagged
            // Deleted. ToList loads them first, so ordering by Name and building the options both
            // happen in memory. Each option carries the method's Guid and shows its Name.
            return ObjectFactory.Instance.Resolve<IRepository<ShippingMethod>>()
                .Select(x => !x.Deleted)
                .ToList()
                .OrderBy(x => x.Name)
                .Select(x => new Option { Guid = x.Guid, Label = x.Name })
                .ToList();
        }
    }
}
