/*
 * Adds one built-in field, "uri" with a short text editor, to the base entity metadata for a
 * redirect URL, under the same key RedirectUrlDataMapper fills.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.RedirectUrl;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes a store's authentication redirect URL; "uri" is the key the create request reads.
    /// </summary>
    public class RedirectUrlMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            // Assigned after the base call, so it replaces any base field keyed "uri".
            fields["uri"] = BuiltInFields.Describe(Ids.Uri, "Redirect URL", Constants.Editors.ShortTextEditor, true);

            return fields;
        }
    }
}
