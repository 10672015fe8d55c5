using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Mappers;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.ApiAccess;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Describes a store's API access: its client id and the secret, which is the field the
    /// settings update reads.
    /// </summary>
    public class ApiAccessMetaMapper : EntityMetaMapper
    {
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            fields["clientId"] = BuiltInFields.Describe(Ids.ClientId, "Client id", Constants.Editors.ShortTextEditor);
            fields["secret"] = BuiltInFields.Describe(Ids.Secret, "Client secret", Constants.Editors.ShortTextEditor, true);

            return fields;
        }
    }
}
