/*
 * Deletes a definition node. The id is parsed from Alias once
 * "settingsDefinitionsDynamicDefinition_" is removed, and the loaded definition goes to the
 * "DeleteDefinition" pipeline as an IDefinition. Delete returns false on a bad id or a missing
 * definition.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using EntitiesV2.Definitions;
    using Infrastructure;

    public class DefinitionTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetId(Alias, out id))
            {
                Definition definition = EntitiesV2.Definition.Get(id);
                if (definition == null) { return false; }

                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<IDefinition>>("DeleteDefinition").Execute(definition);
                return true;
            }
            return false;
        }

        bool TryGetId(string alias, out int id)
        {
            return int.TryParse(alias.Replace("settingsDefinitionsDynamicDefinition_", string.Empty), out id);
        }
    }
}
