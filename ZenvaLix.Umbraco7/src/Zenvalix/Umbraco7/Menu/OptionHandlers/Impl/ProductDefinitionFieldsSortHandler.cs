using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing an <see cref="IAction"/> that sorts the fields of a product definition.
    /// </summary>
    public class ProductDefinitionFieldsSortHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Exact match, kept distinct from "sortdefinitionfields".
            return type.OptionType == "sortproductdefinitionfields";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return ProductDefinitionFieldsSortAction.Instance;
        }
    }
}
