/*
 * Backs the campaign edit screen. BindView puts either a new campaign or the one named by the
 * query string's Id into the view, and Save passes the view's entity to the injected save
 * pipeline. Permission is checked only for an existing campaign, and data binding happens only on
 * the first request.
 */
using System;
using ZenvaLix.EntitiesV2;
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
    public class EditCampaignPresenter : Presenter<IEditCampaignView>
    {
        private readonly IPipeline<Campaign> _saveCampaignPipeline;

        private ISecurityService SecurityService { get; set; }

        public EditCampaignPresenter(ISecurityService securityService, IPipeline<Campaign> saveCampaignPipeline)
        {
            _saveCampaignPipeline = saveCampaignPipeline;
            SecurityService = securityService;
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

        private void View_Save(object sender, EntityCommandEventArgs<Campaign> e)
        {
            // No IsValid check is made before the pipeline runs.
            _saveCampaignPipeline.Execute(e.Entity);
        }

        private void BindView()
        {
            if (View.IsNew) {
                // A new campaign spans 30 days in local time: opened at 10:00, it starts then and
                // ends at 10:00 thirty days later.
                View.Campaign = new Campaign { StartsOn = DateTime.Now, EndsOn = DateTime.Now.AddDays(30) };
            } else {
                View.Campaign = Campaign.Get(Common.Id);
                SecurityService.EnsurePermission(View.Campaign);
            }

            // Skipped on postback so posted form values are not replaced by the campaign's stored
            // ones.
            if (!View.IsPostBack) View.DataBind();
        }
    }
}
