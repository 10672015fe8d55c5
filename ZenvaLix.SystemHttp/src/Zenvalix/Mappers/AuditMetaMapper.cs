/*
 * Adds the two built-in audit fields to the field description of an order's audit entries, under
 * the keys OrderAuditsDataMapper writes.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Audit;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes the fields of an order's audit entries.
    /// </summary>
    public class AuditMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            // Message is the only required audit field and uses the long text editor.
            fields["message"] = BuiltInFields.Describe(Ids.Message, "Message", Constants.Editors.LongTextEditor, true);
            // Shown as short text because the data mapper sends only the name of the audit's new
            // order status, or null when it has none.
            fields["orderStatus"] = BuiltInFields.Describe(Ids.OrderStatus, "Order status", Constants.Editors.ShortTextEditor);

            return fields;
        }
    }
}
