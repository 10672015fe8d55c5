/*
 * Maps the sortcatalogs tree option to the shared ProductCatalogSortAction instance; the option
 * type must match exactly, including case.
 */
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing the <see cref="ProductCatalogSortAction"/>.
    /// </summary>
    public class CatalogSortOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            return type.OptionType == "sortcatalogs";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return ProductCatalogSortAction.Instance;
        }
    }
}
