using umbraco.interfaces;
using Zenvalix.Tree;
using Zenvalix.Umbraco7.Menu.Actions;

namespace Zenvalix.Umbraco7.Menu.OptionHandlers.Impl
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
