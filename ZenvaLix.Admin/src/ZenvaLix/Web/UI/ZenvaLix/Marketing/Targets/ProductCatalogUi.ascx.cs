/*
 * Edits one product-catalog target of a campaign item, with the ProductCatalogTarget held in
 * DataSource. New creates and saves an empty target tied to the view's campaign item. Page load
 * shows the catalog name when one is set and wires the select and delete buttons. The catalog is
 * chosen in a modal dialog that receives the item, parent and target ids, and deleting removes the
 * target and reloads the page.
 */
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Marketing;
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public partial class ProductCatalogUi : ViewEnabledControl<IEditCampaignItemView>, Presentation.Web.Marketing.ITargetUi, Presentation.Web.IConfigurable
    {
        public int TargetId
        {
            get
            {
                // With no DataSource the id is 0, which DeleteTargetButton_Click treats as nothing
                // to delete.
                if (DataSource != null)
                {
                    return ((ProductCatalogTarget)DataSource).TargetId;
                }
                return 0;
            }
        }
        public int CampaignItemId { get { return View.CampaignItem.CampaignItemId; } }

        public object DataSource { get; set; }

        public object New()
        {
            DataSource = new ProductCatalogTarget();
            ((ProductCatalogTarget)DataSource).EnabledForDisplay = EnabledForDisplay;
            ((ProductCatalogTarget)DataSource).EnabledForApply = EnabledForApply;
            ((ProductCatalogTarget)DataSource).CampaignItem = View.CampaignItem;

            // A fresh target has no name, so Name is set to an empty string before the first Save,
            // and Page_Load then keeps the no-selection view.
            if (string.IsNullOrEmpty(((ProductCatalogTarget)DataSource).Name))
                ((ProductCatalogTarget)DataSource).Name = string.Empty;

            ((ProductCatalogTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {

            // DataSource must already hold a ProductCatalogTarget here; the cast throws for any
            // other type, and a null makes the Name read fail.
            var productCatalogTarget = (ProductCatalogTarget)DataSource;

            if (!string.IsNullOrEmpty(productCatalogTarget.Name))
            {
                NoProductCatalogSelectedPlaceHolder.Visible = false;
                ProductCatalogInfoPlaceHolder.Visible = true;
                ProductCatalogNameLabel.Text = TextSanitizer.SanitizeOutput(productCatalogTarget.Name);
            }
            // The modal opens at 800 by 700 pixels and receives the page's id and parent id plus
            // this target's id.
            SelectProductCatalogButton.OnClientClick = JavaScriptFactory.OpenModalFunction(string.Format("/catalog/dialogs/SelectProductCatalogTarget.aspx?id={0}&parent={1}&TargetId={2}",
                                                                                QueryString.Common.Id, QueryString.Common.ParentId, TargetId),
                                                                                GetLocalResourceObject("SelectProductCatalog.Text").ToString(), 800, 700);
            // The resource text is placed inside a single-quoted JavaScript string, so declining
            // the confirm dialog cancels the postback.
            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected void DeleteTargetButton_Click(object sender, System.EventArgs e)
        {
            if (TargetId != 0)
            {
                Target.All().Where(x => x.TargetId == TargetId).SingleOrDefault().Delete();
            }
            // Redirecting to the same URL with endResponse true stops this request and reloads the
            // page, so it renders without the deleted target.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        public bool EnabledForDisplay { get; set; }

        public bool EnabledForApply { get; set; }
    }
}
