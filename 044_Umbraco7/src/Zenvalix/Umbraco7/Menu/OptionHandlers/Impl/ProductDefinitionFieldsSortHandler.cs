using umbraco.interfaces;
using Zenvalix.Tree;
using Zenvalix.Umbraco7.Menu.Actions;

namespace Zenvalix.Umbraco7.Menu.OptionHandlers.Impl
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
