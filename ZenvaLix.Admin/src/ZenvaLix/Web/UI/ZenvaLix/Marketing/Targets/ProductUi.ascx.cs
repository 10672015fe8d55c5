/*
 * Edits one product target of a campaign item; its products are kept as a SKU string on the
 * ProductTarget held in DataSource. New creates and saves an empty target for the view's campaign
 * item. Page load copies the target's id into TargetId, lists the matching products in a repeater
 * when SKUs are set, and wires the select and delete buttons. Unlike the catalog control, TargetId
 * here is a stored property that page load fills.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    using System;
    using System.Linq;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Views.Marketing;
    using global::ZenvaLix.EntitiesV2.Queries.Marketing;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Infrastructure.Globalization;
    using Presentation.Web.Marketing;
    using Presentation.Web;
    using Presentation.Web.Controls;

    public partial class ProductUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {

        /// <summary>
        /// Set from DataSource in Page_Load; because Load runs before postback click events,
        /// DeleteTargetButton_Click sees the loaded id.
        /// </summary>
        public int TargetId { get; set; }

        public CampaignItem CampaignItem
        {
            get
            {
                return View.CampaignItem;
            }
        }

        public object DataSource { get; set; }

        public object New()
        {
            DataSource = new ProductTarget();
            ((ProductTarget)DataSource).EnabledForDisplay = EnabledForDisplay;
            ((ProductTarget)DataSource).EnabledForApply = EnabledForApply;
            ((ProductTarget)DataSource).CampaignItem = View.CampaignItem;

            // New targets start with an empty SKU string rather than null, so Page_Load treats
            // them as having no products.
            if (string.IsNullOrEmpty(((ProductTarget)DataSource).Skus))
                ((ProductTarget)DataSource).Skus = string.Empty;

            ((ProductTarget)DataSource).Save();

            return DataSource;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            var productTarget = (ProductTarget)DataSource;
            TargetId = productTarget.TargetId;
            if (!string.IsNullOrEmpty(productTarget.Skus))
            {
                NoProductSelectedPlaceHolder.Visible = false;
                ProductTargetsRepeater.Visible = true;
                // The SKU string is passed whole to ProductTargetProductsQuery, and the resulting
                // products are turned into a list before binding.
                var products =  ObjectFactory.Instance.Resolve<IRepository<ProductView>>().Select(new ProductTargetProductsQuery(productTarget.Skus)).ToList();
                ProductTargetsRepeater.DataSource = products;
                ProductTargetsRepeater.DataBind();
            }

            // Same modal as the product-catalog control: 800 by 700 pixels, with the id, parent
            // and target ids in the query string.
            SelectProductButton.OnClientClick = JavaScriptFactory.OpenModalFunction(string.Format("/catalog/dialogs/SelectProductTarget.aspx?id={0}&parent={1}&TargetId={2}",
                                                                                QueryString.Common.Id, QueryString.Common.ParentId, TargetId),
                                                                                GetLocalResourceObject("SelectProduct.Text").ToString(), 800, 700);
            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected string GetSku(object variantSku)
        {
            // Formats an optional variant SKU as a suffix: null gives an empty string and "V-1"
            // gives " - V-1".
            if (variantSku == null)
                return string.Empty;

            return " - " + variantSku;
        }

        protected void DeleteTargetButton_Click(object sender, System.EventArgs e)
        {
            if (TargetId != 0)
            {
                // Skipped when TargetId is 0, the value left when no target was loaded.
                Target.Get(TargetId).Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        public bool EnabledForDisplay { get; set; }

        public bool EnabledForApply { get; set; }

        protected string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
