using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="ProductSortAction"/> to the context menu
    /// </summary>
    public class ProductSortOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Exact, case-sensitive match on "sortproducts".
            return type.OptionType == "sortproducts";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return ProductSortAction.Instance;
        }
    }
}
