using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="ContextMenuSeperator"/> to the context menu
    /// </summary>
    public class SeperatorOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // The option type is matched with this spelling, so it must not be corrected on one
            // side only.
            return type.OptionType == "seperator";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return ContextMenuSeperator.Instance;
        }
    }
}
