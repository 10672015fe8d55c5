/*
 * Two definition validation contracts; each returns a bool and passes a message back through an
 * out parameter, and the second checks a name against a definition.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Catalog.Validation
{

    public interface IDefinitionValidatorInheritanceIsAllowed
    {
         bool OkToAddRelation(IDefinition target, IEnumerable<IDefinition> parents, 
             IEnumerable<IDefinition> allDefinitions, out string message);
    }

    public interface IDefinitionValidatorNameIsUnique
    {
        bool NameIsUnique(string name, IDefinition definition, out string errorMessage);
    }
}
