/*
 * Maps the "refresh" node option to Umbraco's built-in ActionRefresh instance; this handler
 * supports no other option string.
 */
using ZenvaLix.Tree;
using umbraco.BusinessLogic.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class RefreshOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "refresh";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return ActionRefresh.Instance;
		}
	}
}
