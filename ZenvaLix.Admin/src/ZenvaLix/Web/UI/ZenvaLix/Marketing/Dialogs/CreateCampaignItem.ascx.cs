/*
 * Creates a campaign item under an existing campaign from an admin dialog. Page load fills the
 * definition drop-down. The create click builds the item from the typed name and the chosen
 * definition, attaches it to the campaign, saves the campaign and registers a script that opens
 * the item's edit page. The parent campaign id comes from the query string, either a
 * "campaign_"-prefixed nodeID or the common parent id, and that same id scopes the next priority
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs
{
    public partial class CreateCampaignItem : CreateEntityUserControl
    {
        /// <summary>
        /// Only definitions whose definition type has exactly this name are offered in the
        /// drop-down.
        /// </summary>
        private const string campaignItemDefinitionTypeName = "Campaign Item Definitions";
        private IList<Definition> _campaignItemDefinitions;

        protected IList<Definition> CampaignItemDefinitions
        {
            get
            {
                // Loaded on first read and kept in the field, so repeated reads on the same
                // control instance run the query once.
                return _campaignItemDefinitions ?? (_campaignItemDefinitions = Definition.Find(x => x.DefinitionType.Name == campaignItemDefinitionTypeName).ToList());
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            DefinitionDropDown.DataSource = CampaignItemDefinitions;
            DefinitionDropDown.DataBind();
        }

        /// <summary>
        /// Handles the Clicked event of the CreateButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Single throws when no campaign, or more than one, has the id returned by
            // GetCampaignId.
            var campaign = Campaign.All().Where(x => x.CampaignId == GetCampaignId()).Single();

            // The drop-down value is parsed as the definition id; a non-numeric value makes
            // Convert.ToInt32 throw.
            var campaignItemDefinition = Definition.Get(Convert.ToInt32(DefinitionDropDown.SelectedValue));
            var campaignItem = new CampaignItem
                {
                    Name = TextSanitizer.SanitizeInput(NameTextBox.Text),
                    Priority = GetNextPriority(),
                    Enabled = true,
                    AnyTargetAdvertises = true,
                    AnyTargetAppliesAwards = false,
                    Definition = campaignItemDefinition
                };
            
            // The item is saved through its campaign: the campaign's Save runs after
            // AddCampaignItem, and the redirect then reads the item's id and its campaign.
            campaign.AddCampaignItem(campaignItem);
            campaign.Save();

            RedirectToEditPage(campaignItem);
        }

        private void RedirectToEditPage(CampaignItem campaignItem)
        {
            var editPageUrl = string.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", campaignItem.CampaignItemId, campaignItem.Campaign.CampaignId);
            BuildAndRegisterCreatedScript(editPageUrl);
        }

        private int? GetNextPriority()
        {
            var campaignId = GetCampaignId();
            // Priority is one above the highest among this campaign's items: with priorities 1, 2
            // and 5 the new item gets 6, and with no items it gets 1.
            var lastCampaignItem = CampaignItem.All().Where(x => x.Campaign.CampaignId == campaignId).OrderByDescending(x => x.Priority).FirstOrDefault();
            if (lastCampaignItem == null)
                return 1;

            return lastCampaignItem.Priority + 1;
        }

        private int GetCampaignId()
        {
            if (!string.IsNullOrEmpty(Request.QueryString["nodeID"]))
            {
                // A nodeID such as "campaign_12" becomes 12; if the text left after removing the
                // prefix is not an integer, int.Parse throws.
                return int.Parse(Request.QueryString["nodeID"].Replace("campaign_", string.Empty));
            }
            return QueryString.Common.ParentId;
        }

        /// <summary>
        /// Validates the campaign item.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="System.Web.UI.WebControls.ServerValidateEventArgs"/> instance containing the event data.</param>
        protected void ValidateCampaignItem(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Accepts every value, so this validator never stops the create click.
            args.IsValid = true;
        }
    }
}
