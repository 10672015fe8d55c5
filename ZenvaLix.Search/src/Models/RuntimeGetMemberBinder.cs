/*
 * Binders that let code name a dynamic member at run time, as IndexDefinition.GetId does when it
 * calls TryGetMember with the id field name. Both pass true for ignoreCase, so the lookup ignores
 * case wherever the DynamicObject honours the binder's IgnoreCase.
 */
using System.Dynamic;

namespace ZenvaLix.Search.Models
{
    public class RuntimeGetMemberBinder : GetMemberBinder
    {
        public RuntimeGetMemberBinder(string prop) : base(prop, true)
        {
        }

        public override DynamicMetaObject FallbackGetMember(DynamicMetaObject target, DynamicMetaObject errorSuggestion)
        {
            return null;
        }
    }

    public class RuntimeSetMemberBinder : SetMemberBinder
    {
        public RuntimeSetMemberBinder(string prop) : base(prop, true)
        {
        }
        public override DynamicMetaObject FallbackSetMember(DynamicMetaObject target, DynamicMetaObject value, DynamicMetaObject errorSuggestion)
        {
            return null;
        }
    }
}
