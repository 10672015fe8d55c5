using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
	/// <summary>
	/// Responsible for providing the <see cref="CampaignItemSortAction"/> to the context menu
	/// </summary>
	public class PrioritizeCampaignItemsOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			// Campaign item prioritising is served by the campaign item sort action.
			return type.OptionType == "prioritizecampaignitems";
		}
		public IAction GetAction(ITreeNodeOption type)
		{
			return CampaignItemSortAction.Instance;
		}
	}
}
