/*
 * Adds the billing address fields to the field description an order's billing address is read
 * with: the shared address fields from AddressFields and a long-text note that only the billing
 * address has.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of an order's billing address, which the billing update reads.
    /// </summary>
    public class AddressMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // The base fields come first, so the built-in fields written after them replace any
            // base entry under the same key.
            var fields = base.MapDefinition(definition, result);

            AddressFields.Describe(fields);
            // Note is described here and not in AddressFields, since shipments do not send it;
            // AddressDataMapper writes its value.
            fields["note"] = BuiltInFields.Describe(BuiltInFieldIds.Address.Note, "Note", Constants.Editors.LongTextEditor);

            return fields;
        }
    }
}
