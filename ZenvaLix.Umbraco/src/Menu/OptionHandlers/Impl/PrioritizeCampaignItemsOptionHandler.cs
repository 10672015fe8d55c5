/*
 * Maps the "prioritizecampaignitems" node option to the shared CampaignItemSortAction instance, so
 * prioritising campaign items is handled as a sort.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class PrioritizeCampaignItemsOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "prioritizecampaignitems";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return CampaignItemSortAction.Instance;
		}
	}
}
