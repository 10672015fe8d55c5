using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.Actions;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl 
{
	/// <summary>
	/// Responsible for providing the <see cref="CampaignSortAction"/> to the context menu
	/// </summary>
	public class PrioritizeCampaignsOptionHandler : IOptionHandler
	{
		public bool Supports(ITreeNodeOption type)
		{
			// Campaign prioritising is served by the campaign sort action.
			return type.OptionType == "prioritizecampaigns";
		}
		public IAction GetAction(ITreeNodeOption type)
		{
			return CampaignSortAction.Instance;
		}
	}
}
