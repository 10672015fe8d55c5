/*
 * Maps the "prioritizecampaigns" node option to the shared CampaignSortAction instance, so
 * prioritising campaigns is handled as a sort.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class PrioritizeCampaignsOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			return type.OptionType == "prioritizecampaigns";
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			return CampaignSortAction.Instance;
		}
	}
}
