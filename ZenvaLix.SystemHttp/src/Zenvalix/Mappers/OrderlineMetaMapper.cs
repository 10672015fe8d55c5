/*
 * Adds the built-in order line fields to the field description of an order line, under the keys
 * whose values OrderLineDataMapper sets.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.OrderLine;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of an order line; quantity and list price are the ones the order line
    /// update reads.
    /// </summary>
    public class OrderlineMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // Base fields come first; a built-in field with the same key replaces the base entry.
            var fields = base.MapDefinition(definition, result);

            // Name, SKU and variant SKU are plain short text fields and not required.
            fields["name"] = BuiltInFields.Describe(Ids.Name, "Name", Constants.Editors.ShortTextEditor);
            fields["sku"] = BuiltInFields.Describe(Ids.Sku, "SKU", Constants.Editors.ShortTextEditor);
            fields["variantSku"] = BuiltInFields.Describe(Ids.VariantSku, "Variant SKU", Constants.Editors.ShortTextEditor);
            // Quantity is required and uses the number editor, so it is entered as a number rather
            // than as a price.
            fields["quantity"] = BuiltInFields.Describe(Ids.Quantity, "Quantity", Constants.Editors.NumberEditor, true);
            // List price is required and uses the price editor.
            fields["listPrice"] = BuiltInFields.Describe(Ids.ListPrice, "List price", Constants.Editors.PriceEditor, true);
            // Tax and total are priced like the list price but are not required.
            fields["tax"] = BuiltInFields.Describe(Ids.Tax, "Tax", Constants.Editors.PriceEditor);
            fields["total"] = BuiltInFields.Describe(Ids.Total, "Total", Constants.Editors.PriceEditor);

            return fields;
        }
    }
}
