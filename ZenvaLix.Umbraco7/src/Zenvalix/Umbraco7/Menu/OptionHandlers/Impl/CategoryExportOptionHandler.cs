/*
 * Maps the exportproducts tree option, matched exactly and case-sensitively, to the shared
 * CategoryExportAction instance.
 */
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl

{
    public class CategoryExportOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            return type.OptionType == "exportproducts";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return CategoryExportAction.Instance;
        }
    }
}
