/*
 * Maps the "sortdefinitionrelations" node option to the shared DefinitionRelationsSortAction
 * instance; this handler supports no other option string.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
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
