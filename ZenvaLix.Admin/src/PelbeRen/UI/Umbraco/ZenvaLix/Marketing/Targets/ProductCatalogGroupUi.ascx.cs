/*
 * Edits one product catalog group target of a campaign item, and DataSource holds the target
 * entity. Page_Load shows the chosen group's name, or the empty placeholder when the target has no
 * name. It also wires client scripts that open the selection dialog and confirm deletion.
 * CreateObjectFromDataSource sets the display and apply flags from TargetAwardType, ties the
 * target to the view's campaign item and saves it. The delete button removes a saved target and
 * reloads the page.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public class ProductCatalogGroupUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        protected System.Web.UI.WebControls.PlaceHolder NoProductCatalogGroupSelectedPlaceHolder;
        protected System.Web.UI.WebControls.Localize NoProductCatalogGroupSelectedLabel;
        protected System.Web.UI.WebControls.PlaceHolder ProductCatalogGroupInfoPlaceHolder;
        protected System.Web.UI.WebControls.Localize NameLabel;
        protected System.Web.UI.WebControls.Label ProductCatalogGroupNameLabel;
        protected System.Web.UI.WebControls.ImageButton SelectProductCatalogGroupButton;
        protected System.Web.UI.WebControls.ImageButton DeleteTargetButton;

        public int TargetId
        {
            // 0 means no target is bound; when DataSource is set, the cast requires it to be a
            // Target.
            get { return DataSource != null ? ((Target)DataSource).TargetId : 0; }
        }

        public int CampaignItemId { get { return View.CampaignItem.CampaignItemId; } }
        public object DataSource { get; set; }

        public TargetAwardType TargetAwardType { get; set; }

        /// <summary>
        /// Each flag follows one award type, so DisplayOnSite gives display true and apply false,
        /// and Apply gives the reverse. Any other value leaves both flags false.
        /// </summary>
        public object CreateObjectFromDataSource()
        {
            ((ProductCatalogGroupTarget)DataSource).EnabledForDisplay = (TargetAwardType == TargetAwardType.DisplayOnSite ? true : false);
            ((ProductCatalogGroupTarget)DataSource).EnabledForApply = (TargetAwardType == TargetAwardType.Apply ? true : false);
            ((ProductCatalogGroupTarget)DataSource).CampaignItem = View.CampaignItem;
            // A null name is stored as an empty string before saving.
            if (String.IsNullOrEmpty(((ProductCatalogGroupTarget)DataSource).Name))
                ((ProductCatalogGroupTarget)DataSource).Name = "";
            ((ProductCatalogGroupTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            var productCatalogGroupTarget = (ProductCatalogGroupTarget)DataSource;
            if (!String.IsNullOrEmpty(productCatalogGroupTarget.Name))
            {
                
                NoProductCatalogGroupSelectedPlaceHolder.Visible = false;
                ProductCatalogGroupInfoPlaceHolder.Visible = true;
                // The group is looked up by name, and a name shared by more than one group makes
                // SingleOrDefault throw.
                var catalog = ProductCatalogGroup.All().Where(x => x.Name == productCatalogGroupTarget.Name).SingleOrDefault();

                if (catalog == null)
                    return;

                ProductCatalogGroupNameLabel.Text = catalog.Name;
            }
            // The dialog receives the page's id and parent, plus this target's id, campaign item
            // and award type. Returning false keeps the button from posting back.
            SelectProductCatalogGroupButton.OnClientClick = String.Format("ZenvaLixClientMgr.openModal('/umbraco/zenvalix/catalog/dialogs/\t\t\t\t\t\t\tSelectProductCatalogGroupTarget.aspx?id={0}&parent={1}&TargetId={2}&CampaignItemId={3}&targetAwardType={4}', '{5}',500,475); return false;",
                QueryString.Common.Id, QueryString.Common.ParentId, TargetId, CampaignItemId, TargetAwardType, GetLocalResourceObject("SelectProductCatalogGroup.Text"));

            DeleteTargetButton.OnClientClick = String.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected void DeleteTargetButton_Click(object sender, EventArgs e)
        {
            if (TargetId != 0)
            {
                var target =
                    Target.All().Where(x => x.TargetId == TargetId).SingleOrDefault();
                target.Delete();
            }

            // Reloading the current URL rebuilds the target list, and true ends the response after
            // the redirect.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
