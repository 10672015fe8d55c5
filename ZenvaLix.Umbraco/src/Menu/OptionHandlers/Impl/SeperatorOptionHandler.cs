/*
 * Maps tree node options whose OptionType is exactly "seperator" to the shared
 * ContextMenuSeperator action, returning that same instance for any option passed.
 */
using ZenvaLix.Tree;
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
    public class SeperatorOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            return type.OptionType == "seperator";
        }
        public IAction GetAction(ITreeNodeOption type)
        {
            return ContextMenuSeperator.Instance;
        }
    }
}
