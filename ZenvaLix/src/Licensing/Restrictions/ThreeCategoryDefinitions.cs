/*
 * Caps category definitions, meaning those whose DefinitionType id is 1, at three. Restricts(Type)
 * never matches, so only the object overload applies; it matches a Definition whose type id is 1.
 * CanAdd(object) lets through non-definitions and definitions without a type. Any other definition
 * is checked by comparing the non-deleted category count with the limit.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
    internal class ThreeCategoryDefinitions : LicenseRestriction
    {
        int limit = 3;

        internal override bool Restricts(Type type)
        {
            return false;
        }
        internal override bool Restricts(object obj)
        {
            Definition definition = obj as Definition;
            if(definition == null)
            {
                return false;
            }

            if(definition.DefinitionType == null)
            {
                return false;
            }

            return definition.DefinitionType.DefinitionTypeId == 1;
        }

        internal override bool CanAdd()
        {
            return true;
        }
        internal override bool CanAdd(object obj)
        {
            Definition definition = obj as Definition;
            if(definition == null)
            {
                return true;
            }

            if(definition.DefinitionType == null)
            {
                return true;
            }

            // Counts existing non-deleted definitions with type id 1, whatever the given
            // definition's own type id is. With three present, "3 < 3" is false and the add is
            // refused.
            return Definition.All().Count(x => !x.Deleted && x.DefinitionType.DefinitionTypeId == 1) < limit;
        }

        internal override bool Exceeded()
        {
            return Definition.All().Count(x => !x.Deleted && x.DefinitionType.DefinitionTypeId == 1) > limit;
        }

        internal override string GetMessage()
        {
            return GetMessage("CategoryDefinition", limit, Definition.All().Count(x => !x.Deleted && x.DefinitionType.DefinitionTypeId == 1));
        }
    }
}
