using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
	/// <summary>
	/// Handles the mapping of node option type to an action, refers to the umbraco action not the zenvalix action.
	/// This is used to ensure that the context menu has the correct action.  
	/// </summary>
	public class RefreshOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			// Exact match on "refresh".
			return type.OptionType == "refresh";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ActionRefresh.Instance;
		}
	}
}
