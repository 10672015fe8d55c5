/*
 * Removes a definition field chosen in the tree. The id comes from Alias once
 * "settingsDefinitionsDynamicDefinitionField_" is removed, and -1 stands for an unparsable id.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class DefinitionFieldTask : Task
    {
        public override bool Delete()
        {
            int id = GetFieldId();
            if (id == -1) { return false; }

            DefinitionField field = DefinitionField.Get(id);
            if (field == null) { return false; }

            Definition definition = field.Definition;
            // The field is not deleted directly. It is removed from its definition's
            // DefinitionFields, and the whole definition is then saved through the
            // "SaveDefinition" pipeline.
            definition.DefinitionFields.Remove(field);
            ObjectFactory.Instance.Resolve<Pipelines.IPipeline<EntitiesV2.Definitions.IDefinition>>("SaveDefinition").Execute(definition);
            return true;
        }

        int GetFieldId()
        {
            int id;
            return int.TryParse(Alias.Replace("settingsDefinitionsDynamicDefinitionField_", string.Empty), out id) ? id : -1;
        }
    }
}
