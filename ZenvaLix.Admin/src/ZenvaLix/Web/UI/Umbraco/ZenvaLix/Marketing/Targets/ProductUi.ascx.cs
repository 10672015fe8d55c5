/*
 * Shows the product chosen for a product target and offers controls to select another product or
 * delete the target. For a new target, the parent persists it through CreateObjectFromDataSource
 * with an empty Sku. Page_Load records the target id, looks up the product by Sku and VariantSku,
 * and shows its name and skus. It also wires the select button to open a modal dialog whose query
 * string carries the target id, the campaign item id and TargetAwardType, so the product choice
 * itself is made in that dialog. Delete removes the stored target and reloads the page.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class ProductUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        /// <summary>
        /// Set from DataSource in Page_Load, which runs before button click handlers, so
        /// DeleteTargetButton_Click sees the loaded value.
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

        public TargetAwardType TargetAwardType { get; set; }

        public object CreateObjectFromDataSource()
        {
            ((ProductTarget)DataSource).EnabledForDisplay = TargetAwardType == TargetAwardType.Display;
            ((ProductTarget)DataSource).EnabledForApply = TargetAwardType == TargetAwardType.Apply;
            ((ProductTarget)DataSource).CampaignItem = View.CampaignItem;

            // A null Sku is stored as an empty string, so a new target is saved with "" rather
            // than null.
            if (string.IsNullOrEmpty(((ProductTarget)DataSource).Sku))
                ((ProductTarget)DataSource).Sku = string.Empty;

            ((ProductTarget)DataSource).Save();
            return DataSource;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            var productTarget = (ProductTarget)DataSource;
            TargetId = productTarget.TargetId;

            // With an empty Sku, the "no product selected" view is left as it is.
            if (!string.IsNullOrEmpty(productTarget.Sku))
            {
                NoProductSelectedPlaceHolder.Visible = false;
                ProductInfoPlaceHolder.Visible = true;

                // Both the Sku and the VariantSku must match, so a null VariantSku matches only a
                // product whose VariantSku is also null.
                var product = Product.All().SingleOrDefault(x => x.Sku == productTarget.Sku && x.VariantSku == productTarget.VariantSku);

                // Returning here also skips the button script wiring below when no product
                // matches.
                if (product == null) return;

                ProductNameLabel.Text = product.Name;
                ProductSkuLabel.Text = product.Sku;

                // A null VariantSku keeps the variant row hidden, while an empty string shows it
                // with empty text.
                if (productTarget.VariantSku != null)
                {
                    ProductVariantSkuLabel.Text = productTarget.VariantSku;
                    VariantSkuPlaceholder.Visible = true;
                }
            }

            // The dialog opens 500 by 475 and gets the TargetId read above, so a target saved by
            // the parent is updated rather than created again.
            SelectProductButton.OnClientClick = string.Format("ZenvaLixClientMgr.openModal('{0}', '{1}',500,475); return false;", string.Format(@"/umbraco/zenvalix/catalog/dialogs/SelectProductTarget.aspx?id={0}&parent={1}&TargetId={2}&CampaignItemId={3}&targetAwardType={4}", QueryString.Common.Id, QueryString.Common.ParentId, TargetId, CampaignItem.CampaignItemId, TargetAwardType), GetLocalResourceObject("SelectProduct.Text"));
            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", GetLocalResourceObject("AreYouSureDeleteTarget.Text"));
        }

        protected void DeleteTargetButton_Click(object sender, EventArgs e)
        {
            // A TargetId of 0 means nothing is stored, so the page is only reloaded.
            if (TargetId != 0)
            {
                var target = Target.All().SingleOrDefault(x => x.TargetId == TargetId);
                target.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
