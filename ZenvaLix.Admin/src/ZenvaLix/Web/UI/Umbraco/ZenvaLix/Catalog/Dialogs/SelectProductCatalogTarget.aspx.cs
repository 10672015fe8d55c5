/*
 * Runs the dialog that makes the product catalog picked in the selector into a product catalog
 * target of a campaign item. It loads the target named by TargetId, or creates a new one when
 * there is none. On save, the target takes the catalog's name, the campaign item from
 * CampaignItemId and the display or apply flag from TargetAwardType, and is saved. The editor page
 * is then refreshed and the modal closed. If nothing was picked, the dialog just closes.
 */
using System;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Catalog.Dialogs
{
    public class SelectProductCatalogTarget : UmbracoProtectedPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected CatalogItemSelector catalogItemSelector;
        protected Button SaveButton;

        protected void Page_Load(object sender, EventArgs e)
        {
            SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();
        }

	    public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
	    {
	    }

	    protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // No selected catalog gives 0, which means close without saving.
            var productCatalogId = catalogItemSelector.GetSelectedValues().FirstOrDefault();

			if(productCatalogId == 0)
				Page.ClientScript.RegisterClientScriptBlock(GetType(), "close", 
					JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction()));
			else
			{
				var productCatalog = ProductCatalog.All().Where(x => x.ProductCatalogId == productCatalogId).Single();

				var campaignItemId = 0;

                // CampaignItemId is required and must parse as an integer; otherwise the click
                // ends in an exception before anything is saved.
                if (!int.TryParse(Request.QueryString["CampaignItemId"], out campaignItemId))
                    throw new Exception("CampaignItemId must be an integer value.");

                var targetId = 0;

				// A failed parse leaves targetId at 0, which picks the new-target branch below.
				int.TryParse(Request.QueryString["TargetId"], out targetId);
				var target = targetId != 0
								? ProductCatalogTarget.All().Where(x => x.TargetId == targetId).SingleOrDefault()
								: new ProductCatalogTarget();


				var campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == campaignItemId).SingleOrDefault();
				target.Name = productCatalog.Name;
				target.CampaignItem = campaignItem;
				// TargetAwardType must match Display or Apply exactly to set a flag; the two
				// comparisons exclude each other, so both are never true.
				target.EnabledForDisplay = Request.QueryString["TargetAwardType"] == "Display" ? true : false;
				target.EnabledForApply = Request.QueryString["TargetAwardType"] == "Apply" ? true : false;

				target.Save();

				// The content frame reload and the modal close are sent together, in that order,
				// as one startup script.
				Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
				                                              JavaScriptFactory.CreateJavascript(
				                                              	JavaScriptFactory.ContentFrameFunction(
				                                              		string.Format("/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
				                                              	JavaScriptFactory.CloseModalWindowFunction()));
			}
        }
    }
}
