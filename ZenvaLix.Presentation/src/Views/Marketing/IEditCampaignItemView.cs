/*
 * Edit view for a campaign item with save events and Refresh. It carries the campaign, the item, a
 * user-control string, and assignable collections of display targets, apply targets and awards.
 * IsNew is read-only.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;

namespace ZenvaLix.Presentation.Views.Marketing
{
    public interface IEditCampaignItemView : ISaveableView<CampaignItem>, IRefreshableView
	{
        Campaign Campaign { get; set; }
        CampaignItem CampaignItem { get; set; }
        string CampaignItemUserControl { get; set; }

		ICollection<ITarget> DisplayTargets { get; set; }
		ICollection<ITarget> ApplyTargets { get; set; }
		ICollection<IAward> Awards { get; set; }

        bool IsNew { get; }
    }
}
