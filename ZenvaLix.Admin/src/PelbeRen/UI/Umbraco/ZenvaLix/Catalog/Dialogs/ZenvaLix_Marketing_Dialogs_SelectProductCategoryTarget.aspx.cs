/*
 * Dialog that lets an editor pick a product and store it as a product target of a campaign item. A
 * selected id of zero closes the modal without saving. Otherwise the product's Sku and VariantSku,
 * the campaign item from CampaignItemId and the award type from TargetAwardType are written to a
 * new or existing ProductTarget. That target is saved before the campaign item editor is reloaded
 * and the modal closed.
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
    public class SelectProductTarget : UmbracoProtectedPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected CatalogItemSelector catalogItemSelector;
        protected global::System.Web.UI.WebControls.Button SaveButton;

        protected void Page_Load( object sender, EventArgs e )
        {
            SaveButton.Text = GetLocalResourceObject( "SaveButton.Text" ).ToString();
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // An empty selection gives 0 from FirstOrDefault, and only the first selected id
            // counts.
            int productId = catalogItemSelector.GetSelectedValues().FirstOrDefault();

            if (productId == 0)
            {
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "close", JavaScriptFactory.CreateJavascript(
                                                                                  JavaScriptFactory.CloseModalWindowFunction()));


            }
            else
            {
                // Single throws unless exactly one product has this id.
                var product = Product.All().Where(x => x.ProductId == productId).Single();

                int campaignItemId;

                if (!int.TryParse(Request.QueryString["CampaignItemId"], out campaignItemId))
                    throw new Exception("CampaignItemId must be an integer value.");

                int targetId;

                // If TargetId is absent or not a number, targetId stays 0 and a fresh
                // ProductTarget is built instead of loading one.
                int.TryParse(Request.QueryString["TargetId"], out targetId);

                var target = targetId != 0 ? ProductTarget.All().Where(x => x.TargetId == targetId).SingleOrDefault() : new ProductTarget();

                // The target records the product's Sku and VariantSku copied from the product
                // rather than its ProductId.
                target.Sku = product.Sku;
                target.VariantSku = product.VariantSku;
                target.CampaignItem = CampaignItem.All().Where(x => x.CampaignItemId == campaignItemId).SingleOrDefault();
                // For example TargetAwardType=Apply gives EnabledForDisplay false and
                // EnabledForApply true, while values other than Display or Apply give false for
                // both.
                target.EnabledForDisplay = Request.QueryString["TargetAwardType"] == "Display";
                target.EnabledForApply = Request.QueryString["TargetAwardType"] == "Apply";
                target.Save();

                Page.ClientScript.RegisterClientScriptBlock( GetType(), "refresh", JavaScriptFactory.CreateJavascript(
                                                                                    JavaScriptFactory.ContentFrameFunction(string.Format(
                                                                                                "/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}",
                                                                                                Common.Id, Common.ParentId)),
                                                                                    JavaScriptFactory.CloseModalWindowFunction()));
            }
        }
    }
}
