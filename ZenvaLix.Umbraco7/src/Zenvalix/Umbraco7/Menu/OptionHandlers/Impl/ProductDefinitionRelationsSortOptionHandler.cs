using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing an <see cref="IAction"/> that sorts the parent definitions of a product definition.
    /// </summary>
    public class ProductDefinitionRelationsSortOptionHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Exact match, kept distinct from "sortdefinitionrelations".
            return type.OptionType == "sortproductdefinitionrelations";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return ProductDefinitionRelationsSortAction.Instance;
        }
    }
}
