/*
 * Dialog that creates a campaign item inside the campaign picked in the Umbraco tree. Page_Load
 * fills a drop-down with the definitions whose type is "CampaignItem". On a valid postback, the
 * new item is added to its campaign with the next free priority and saved. The dialog then
 * registers a script that opens the item's edit page. The campaign id is taken from the nodeID
 * query value.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Umbraco.UI;

    public partial class CreateCampaignItem : UmbracoCreateEntityUserControl
    {
        /// <summary>
        /// Cached on first read, so the definition query runs at most once per control instance.
        /// </summary>
        IList<Definition> _campaignItemDefinitions;
        protected IList<Definition> CampaignItemDefinitions
        {
            get { return _campaignItemDefinitions ?? (_campaignItemDefinitions = Definition.Find(x => x.DefinitionType.Name == "CampaignItem").ToList()); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            DefinitionDropDown.DataSource = CampaignItemDefinitions;
            DefinitionDropDown.DataBind();
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!this.Page.IsValid)
            {
                return;
            }

            // Single throws if no campaign matches the id.
            Campaign campaign = Campaign.All().Single(x => x.CampaignId == GetCampaignId());
            // SingleOrDefault yields null when no definition matches the selected value, and the
            // item is then created without a definition.
            Definition definition = Definition.SingleOrDefault(x => x.DefinitionId == Convert.ToInt32(DefinitionDropDown.SelectedValue));

            CampaignItem campaignItem = new CampaignItem
            {
                Name = NameTextBox.Text,
                Priority = GetNextPrioriry(),
                Enabled = true,
                Definition = definition
            };
            campaign.AddCampaignItem(campaignItem);
            campaign.Save();

            // Runs after Save, because the edit URL uses the item's id and its campaign's id.
            RedirectToEditPage(campaignItem);

        }

        private void RedirectToEditPage(CampaignItem campaignItem)
        {
            string url = string.Format("/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}",
                campaignItem.CampaignItemId,
                campaignItem.Campaign.CampaignId);

            BuildAndRegisterCreatedScript(url);
        }

        /// <summary>
        /// Returns one more than the highest priority already used in this campaign. With
        /// priorities 1 and 3, the result is 4. With no items, it is 1. If the top priority is
        /// null, null + 1 gives null.
        /// </summary>
        private int? GetNextPrioriry()
        {
            var campaignId = GetCampaignId();
            var orderedProductCatalogs = CampaignItem.All()
                                                                                   .Where(x => x.CampaignId == campaignId)
                                                                                   .OrderByDescending(x => x.Priority).FirstOrDefault();
            if (orderedProductCatalogs == null)
                return 1;

            return orderedProductCatalogs.Priority + 1;
        }

        private int GetCampaignId()
        {
            // Strips the "Campaign_" prefix, so "Campaign_12" gives 12. A missing nodeID or a
            // non-numeric remainder throws.
            return int.Parse(Request.QueryString["nodeID"].Replace("Campaign_", string.Empty));
        }

        protected void ValidateCampaignItem(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // Accepts every input.
            args.IsValid = true;
        }
    }
}
