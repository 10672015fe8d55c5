/*
 * Edit view for a campaign: save events, an assignable Campaign and a read-only IsNew.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Marketing
{
	public interface IEditCampaignView : ISaveableView<Campaign>
	{
		Campaign Campaign { get; set; }
		bool IsNew { get; }
	}
}
