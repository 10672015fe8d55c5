using umbraco.interfaces;
using Zenvalix.Tree;
using Zenvalix.Umbraco7.Menu.Actions;

namespace Zenvalix.Umbraco7.Menu.OptionHandlers.Impl
{
    /// <summary>
    /// Maps the "sortdefinitionrelations" option to the definition relations sort action.
    /// </summary>
    public class DefinitionRelationsSortHandler : IOptionHandler
    {
        public bool Supports(ITreeNodeOption type)
        {
            return type.OptionType == "sortdefinitionrelations";
        }

        public IAction GetAction(ITreeNodeOption type)
        {
            return DefinitionRelationsSortAction.Instance;
        }
    }
}
