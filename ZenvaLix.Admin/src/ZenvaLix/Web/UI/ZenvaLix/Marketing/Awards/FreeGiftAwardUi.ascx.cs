/*
 * Shows which product a FreeGiftAward gives away and lets the admin pick one in a modal dialog or
 * delete the award. Page_Load reads the award from DataSource and switches from the no-product
 * view to the product details once a SKU is set. New creates and saves an award with an empty SKU,
 * so a fresh award starts in the no-product view.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class FreeGiftAwardUi : ViewEnabledControl<IEditCampaignItemView>, IConfigurable
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var freeGiftAward = (FreeGiftAward)DataSource;
            var freeGiftId = freeGiftAward.FreeGiftAwardId;
            if (!string.IsNullOrEmpty(freeGiftAward.Sku))
            {
                NoProductSelectedPlaceHolder.Visible = false;
                ProductInfoPlaceHolder.Visible = true;

                // Matches on both SKU and variant; when nothing matches, the name label is left
                // unchanged while the SKU is still shown.
                var product = EntitiesV2.Product.SingleOrDefault(x => x.Sku == freeGiftAward.Sku && x.VariantSku == freeGiftAward.VariantSku);
                if (product!=null) ProductNameLabel.Text = TextSanitizer.SanitizeOutput(product.Name);

                ProductSkuLabel.Text = TextSanitizer.SanitizeOutput(freeGiftAward.Sku);

                // The variant row appears only when VariantSku is not null.
                if (freeGiftAward.VariantSku != null)
                {
                    ProductVariantSkuLabel.Text = TextSanitizer.SanitizeOutput(freeGiftAward.VariantSku);
                    VariantSkuPlaceholder.Visible = true;
                }
            }

            // The dialog URL carries the query string id and parent id plus this award's id, and
            // opens at 500 by 475.
            SelectProductButton.OnClientClick = JavaScriptFactory.OpenModalFunction(string.Format("/catalog/dialogs/SelectFreeGiftProduct.aspx?id={0}&parent={1}&FreeGiftId={2}", 
            QueryString.Common.Id, QueryString.Common.ParentId, freeGiftId), "Select product", 500, 475); 

            DeleteTargetButton.OnClientClick = string.Format("return confirm('{0}');", "Are you sure you want to delete the product?");
        }

        public object DataSource
        {
            get; set;
        }

        /// <summary>
        /// Sets an empty SKU and name, links the award to the view's campaign item and saves it,
        /// then stores it in DataSource as well as returning it.
        /// </summary>
        public object New()
        {
            var award = new FreeGiftAward();
            award.Sku = "";
            award.Name = "";
            award.CampaignItem = this.View.CampaignItem;
            award.Save();
            DataSource = award;
            return DataSource;
        }


        protected void DeleteTargetButton_Click(object sender, ImageClickEventArgs e)
        {
            if (DataSource != null)
            {
                ((FreeGiftAward)DataSource).Delete();
            }
            // Passing true ends the response after redirecting, so the page reloads without the
            // deleted award.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }
    }
}
