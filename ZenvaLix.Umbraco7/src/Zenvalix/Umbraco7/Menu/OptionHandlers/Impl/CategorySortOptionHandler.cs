using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="CategorySortAction"/> to the context menu
    /// </summary>
    public class CategorySortOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Child and root category sorting share one action; the dialog distinguishes them by
            // the node id it receives.
            return type.OptionType == "sortchildcategories" || type.OptionType == "sortrootcategories";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return CategorySortAction.Instance;
        }
    }
}
