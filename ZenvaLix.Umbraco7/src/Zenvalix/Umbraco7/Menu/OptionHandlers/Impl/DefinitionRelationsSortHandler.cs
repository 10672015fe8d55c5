/*
 * Maps the sortdefinitionrelations tree option, matched exactly and case-sensitively, to the
 * shared DefinitionRelationsSortAction instance.
 */
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    public class DefinitionRelationsSortHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            return type.OptionType == "sortdefinitionrelations";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return DefinitionRelationsSortAction.Instance;
        }
    }
}
