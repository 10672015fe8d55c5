/*
 * Dialog that lets an editor pick a product catalog group and store it as a target of a campaign
 * item. On save, a selected id of zero just closes the modal. Otherwise the group's name, the
 * campaign item and the award type from the query string are written to a new or existing
 * ProductCatalogGroupTarget. That target is saved before the campaign item editor reloads and the
 * modal closes.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Session;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog.Dialogs
{
    public class SelectProductCatalogGroupTarget : UmbracoProtectedPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected CatalogItemSelector catalogItemSelector;
        protected global::System.Web.UI.WebControls.Button SaveButton;

        protected void Page_Load( object sender, EventArgs e )
        {
            // The button text is read from the page's local resources on every load, postbacks
            // included.
            SaveButton.Text = GetLocalResourceObject( "SaveButton.Text" ).ToString();
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // FirstOrDefault yields 0 when nothing is selected, so 0 means no choice, and only the
            // first selected id is used.
            int productCatalogGroupId = catalogItemSelector.GetSelectedValues().FirstOrDefault();

            if (productCatalogGroupId == 0)
            {
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "close", JavaScriptFactory.CreateJavascript(
                                                                                  JavaScriptFactory.CloseModalWindowFunction()));


            }
            else
            {
                // Single throws unless exactly one group has this id.
                var productCatalogGroup = ProductCatalogGroup.All().Where(x => x.ProductCatalogGroupId == productCatalogGroupId).Single();


                int campaignItemId;

                // This is parsed only after a group is chosen, and a non-integer value throws
                // before anything is saved.
                if (!int.TryParse(Request.QueryString["CampaignItemId"], out campaignItemId))
                    throw new Exception("CampaignItemId must be an integer value.");

                int targetId;

                // The result is ignored, so a missing or non-numeric TargetId leaves targetId at 0
                // and a new target is created below.
                int.TryParse(Request.QueryString["TargetId"], out targetId);

                var target = targetId != 0 ? ProductCatalogGroupTarget.All().Where(x => x.TargetId == targetId).SingleOrDefault() : new ProductCatalogGroupTarget();

                target.Name = productCatalogGroup.Name;
                target.CampaignItem = CampaignItem.All().Where(x => x.CampaignItemId == campaignItemId).SingleOrDefault();
                // At most one flag is true: "Display" sets only EnabledForDisplay, "Apply" sets
                // only EnabledForApply, and any other value leaves both false.
                target.EnabledForDisplay = Request.QueryString["TargetAwardType"] == "Display";
                target.EnabledForApply = Request.QueryString["TargetAwardType"] == "Apply";
                target.Save();

                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(
                                                                                    JavaScriptFactory.ContentFrameFunction(string.Format(
                                                                                                "/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}",
                                                                                                Common.Id, Common.ParentId)),
                                                                                    JavaScriptFactory.CloseModalWindowFunction()));
            }
        }
    }
}
