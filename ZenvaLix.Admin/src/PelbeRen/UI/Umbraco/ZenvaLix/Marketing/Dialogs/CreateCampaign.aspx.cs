/*
 * Creates a new campaign from a dialog and sends the user on to edit it. On a valid postback the
 * click handler builds a disabled campaign named from NameTextBox, running from now until one
 * month later, with a priority one above the current highest. It saves the campaign and registers
 * a script that points at its edit page.
 */
using System;
using System.Linq;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    public partial class CreateCampaign : UmbracoCreateEntityUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid) return;

            var campaign = new Campaign
                               {
                                   Name = NameTextBox.Text,
                                   Enabled = false,
                                   Priority = GetNextPrioriry(),
                                   StartsOn = DateTime.Now,
                                   EndsOn = DateTime.Now.AddMonths(1)
                               };
            // Saved before the edit URL is built, because that URL carries the campaign's
            // CampaignId.
            campaign.Save();

            RedirectToEditPage(campaign);
        }

        private void RedirectToEditPage(Campaign campaign)
        {
            string editUrl = string.Format("/umbraco/zenvalix/marketing/editcampaign.aspx?id={0}", campaign.CampaignId);

            BuildAndRegisterCreatedScript(editUrl);
        }

        private int? GetNextPrioriry()
        {
            var campaign = Campaign.All().OrderByDescending(x => x.Priority).FirstOrDefault();

            // With no campaigns the result is 1; if the highest priority is 5 the result is 6. If
            // that top campaign's Priority is null, the lifted addition also gives null.
            return campaign == null ? 1 : campaign.Priority + 1;
        }

        protected void ValidateCampaignName(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // This validator accepts every name.
            args.IsValid = true;
        }
    }
}
