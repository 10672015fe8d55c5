/*
 * Maps the "sortdefinitionfields" node option to the shared DefinitionFieldsSortAction instance;
 * this handler supports no other option string.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class DefinitionFieldsSortHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "sortdefinitionfields";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return DefinitionFieldsSortAction.Instance;
		}
    }
}
