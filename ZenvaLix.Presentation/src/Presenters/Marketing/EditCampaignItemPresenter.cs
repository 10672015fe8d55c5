/*
 * Loads a campaign item and its parent campaign into the edit view and saves the item through an
 * injected pipeline. BindView reads the parent campaign from the query string's ParentId and
 * checks permission on it. It then either builds a blank item tied to that campaign, or loads the
 * item by the query string's Id and checks permission on the item's own campaign. Finally it fills
 * the display targets, apply targets and awards from the aggregators, and data-binds only on the
 * first request. Save does nothing when the view is invalid.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Awards.AwardResolvers;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Marketing.Targets.TargetResolvers;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Presentation.Presenters.Marketing
{
    public class EditCampaignItemPresenter : Presenter<IEditCampaignItemView>
    {
        private readonly IPipeline<CampaignItem> _saveCampaignItemPipeline;

        private ISecurityService SecurityService { get; set; }
        private ITargetAggregator TargetAggregator { get; set; }
        private IAwardAggregator AwardAggregator { get; set; }

        public EditCampaignItemPresenter(ISecurityService securityService, ITargetAggregator targetAggregator, IAwardAggregator awardAggregator, IPipeline<CampaignItem> saveCampaignItemPipeline)
        {
            _saveCampaignItemPipeline = saveCampaignItemPipeline;
            SecurityService = securityService;
            TargetAggregator = targetAggregator;
            AwardAggregator = awardAggregator;
        }

        public override void HydrateView()
        {
            BindView();
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
        }

        private void View_Save(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            if (!View.IsValid)
                return;

            _saveCampaignItemPipeline.Execute(e.Entity);
            View.Refresh(e.Entity);
        }

        private void BindView()
        {
            // Permission on the parent campaign is checked on every bind, for new and existing
            // items alike.
            View.Campaign = Campaign.Get(Common.ParentId);
            SecurityService.EnsurePermission(View.Campaign);

            if (View.IsNew)
            {
                // A new item starts with awards off and advertising on for any target, is attached
                // to the view's campaign, and gets an empty Definition.
                View.CampaignItem = new CampaignItem();
                View.CampaignItem.AnyTargetAppliesAwards = false;
                View.CampaignItem.AnyTargetAdvertises = true;
                View.CampaignItem = View.CampaignItem;
                View.CampaignItem.Campaign = View.Campaign;
                View.CampaignItem.Definition = new Definition();
            } else
            {
                View.CampaignItem = CampaignItem.Get(Common.Id);
                // The loaded item's own campaign is checked as well, since it need not be the
                // ParentId campaign.
                SecurityService.EnsurePermission(View.CampaignItem.Campaign);
            }

            // ToList materialises each aggregator result, so the view holds concrete lists rather
            // than deferred queries.
            View.DisplayTargets = TargetAggregator.GetDisplayTargets(View.CampaignItem).ToList();
            View.ApplyTargets = TargetAggregator.GetApplyTargets(View.CampaignItem).ToList();
            View.Awards = AwardAggregator.GetAwards(View.CampaignItem).ToList();

            // Binding only on the first request keeps posted-back control values from being
            // overwritten by the stored item.
            if (!View.IsPostBack) View.DataBind();
        }
    }
}
