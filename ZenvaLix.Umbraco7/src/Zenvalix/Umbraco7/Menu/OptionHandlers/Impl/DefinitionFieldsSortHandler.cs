using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Responsible for providing an <see cref="IAction"/> that sorts the fields of a definition.
    /// </summary>
    public class DefinitionFieldsSortHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            // Exact match; "sortproductdefinitionfields" is a different option handled elsewhere.
            return type.OptionType == "sortdefinitionfields";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return DefinitionFieldsSortAction.Instance;
        }
    }
}
