using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs
{
    public partial class CreateCampaign : CreateEntityUserControl
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the Clicked event of the CreateButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // Nothing is created when a validator on the page fails.
            if (!Page.IsValid)
                return;

            // New campaigns start disabled and run for one month from now, using the server's
            // local time.
            var campaign = new Campaign
                {
                    Name = TextSanitizer.SanitizeInput(NameTextBox.Text),
                    Enabled = false,
                    Priority = GetNextPriority(),
                    StartsOn = DateTime.Now,
                    EndsOn = DateTime.Now.AddMonths(1),
                    ProductCatalogGroups = ObjectFactory.Instance.Resolve<ISecurityService>().GetProductCatalogGroups()
                };

            // The campaign is saved first, so it has an id for the permission assignment and the
            // edit page URL.
            campaign.Save();

            ObjectFactory.Instance.Resolve<ISecurityService>().AssignPermissionFor(campaign);

            RedirectToEditPage(campaign);
        }

        private void RedirectToEditPage(Campaign campaign)
        {
            var editPageUrl = string.Format("/marketing/editcampaign.aspx?id={0}", campaign.CampaignId);
            BuildAndRegisterCreatedScript(editPageUrl);

        }

        /// <summary>
        /// Returns one more than the highest priority, or 1 when there are no campaigns; if the top
        /// priority is null the result is null too.
        /// </summary>
        private int? GetNextPriority()
        {
            var lastCampaign = Campaign.All().OrderByDescending(x => x.Priority).FirstOrDefault();
            if (lastCampaign == null)
                return 1;

            return lastCampaign.Priority + 1;
        }

        /// <summary>
        /// Validates the campaign name.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="System.Web.UI.WebControls.ServerValidateEventArgs"/> instance containing the event data.</param>
        protected void ValidateCampaignName(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Accepts every name.
            args.IsValid = true;
        }
    }
}
