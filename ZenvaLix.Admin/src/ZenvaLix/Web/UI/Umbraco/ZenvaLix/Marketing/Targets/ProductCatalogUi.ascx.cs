/*
 * Configures a campaign item target that points to a product catalog through the target's Name.
 * Page_Load shows either a "none selected" placeholder or the matching catalog's name. It then
 * wires a button that opens a catalog selection dialog, with the target, campaign item and award
 * type passed in the query string. CreateObjectFromDataSource sets the display and apply flags
 * from TargetAwardType, attaches the campaign item and saves. Delete removes the target by id and
 * reloads the page. DataSource must hold a ProductCatalogTarget before Page_Load.
 */
using System;
using System.Linq;

using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class ProductCatalogUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Is 0 when DataSource is null, and then DeleteTargetButton_Click deletes nothing.
        /// </summary>
        public int TargetId { get { return DataSource != null ? ((Target)DataSource).TargetId : 0; } }
        public int CampaignItemId { get { return View.CampaignItem.CampaignItemId; } }
        public Object DataSource { get; set; }
        public TargetAwardType TargetAwardType { get; set; }

        
        /// <summary>
        /// Each flag is true only for its own award type. For example, Display gives
        /// EnabledForDisplay true and EnabledForApply false.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((Target)(ProductCatalogTarget)DataSource).EnabledForDisplay = TargetAwardType == TargetAwardType.Display;
            ((Target)(ProductCatalogTarget)DataSource).EnabledForApply = TargetAwardType == TargetAwardType.Apply;
            ((Target)(ProductCatalogTarget)DataSource).CampaignItem = View.CampaignItem;
            // Replaces a null name with an empty string, which Page_Load then treats as "no
            // catalog selected".
            if (string.IsNullOrEmpty(((ProductCatalogTarget)DataSource).Name)) ((ProductCatalogTarget)DataSource).Name = "";
            ((ProductCatalogTarget)DataSource).Save();

            return DataSource;
        }
        

        protected void Page_Load(object sender, EventArgs e)
        {
            ProductCatalogTarget productCatalogTarget = (ProductCatalogTarget)DataSource;

            // The catalog is found only by matching its name to the target's Name.
            if (!string.IsNullOrEmpty(productCatalogTarget.Name))
            {
                NoProductCatalogSelectedPlaceHolder.Visible = false;
                ProductCatalogInfoPlaceHolder.Visible = true;         
                // SingleOrDefault throws if two catalogs share the name.
                var productCatalog = ProductCatalog.All().Where(x => x.Name == productCatalogTarget.Name).SingleOrDefault();
                // Returning here also skips wiring both buttons' client scripts for this request.
                if (productCatalog == null) return;
                ProductCatalogNameLabel.Text = productCatalog.Name;
            }

             // TargetAwardType is written as its enum name. The script ends with "return false",
             // so the button opens the 500 by 475 dialog without posting back.
             SelectProductCatalogButton.OnClientClick = string.Format(
                        "ZenvaLixClientMgr.openModal('/umbraco/zenvalix/catalog/dialogs/" +
                        "SelectProductCatalogTarget.aspx?id={0}&parent={1}&TargetId={2}&CampaignItemId={3}&targetAwardType={4}', '{5}',500,475); return false;",
                        global::ZenvaLix.Presentation.Web.QueryString.Common.Id,
                        global::ZenvaLix.Presentation.Web.QueryString.Common.ParentId,
                        TargetId, CampaignItemId, TargetAwardType, GetLocalResourceObject("SelectProductCatalog.Text"));

            // Cancelling the confirm stops the postback, so the delete handler runs only after the
            // user agrees.
            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));            
        }

        /// <summary>
        /// With a TargetId of 0, nothing is deleted and the page only reloads.
        /// </summary>
        protected void DeleteTargetButton_Click(object sender, EventArgs e)
        {
            if (TargetId != 0)
            {
                var target = Target.All().Where(x => x.TargetId == TargetId).SingleOrDefault();
                target.Delete();
            }

            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
