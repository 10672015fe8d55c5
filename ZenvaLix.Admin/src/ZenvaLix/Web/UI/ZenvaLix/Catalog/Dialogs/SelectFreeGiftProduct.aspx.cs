/*
 * Runs a dialog that assigns a product to a free gift award. Every request, postbacks included,
 * re-creates the single-product picker so that its posted value can be read when Save is clicked.
 * Saving copies the chosen product's Sku and VariantSku onto an existing or new award. It then
 * reloads the campaign item editor in the content frame and closes the modal.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public partial class SelectFreeGiftProduct : ProtectedPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();
            SetupProductPicker();
        }

        private void SetupProductPicker()
        {
            // Cleared before adding so that the placeholder holds exactly one picker, which
            // SaveButton_Clicked reads as Controls[0].
            ProductSelectorPlaceHolder.Controls.Clear();
            ProductSelectorPlaceHolder.Controls.Add(new ZenvaLixSinglePicker("freeGiftProduct", "", TreeSection.Product, PickerType.FreeGiftProductPicker));
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            var productPicker = ProductSelectorPlaceHolder.Controls[0] as ZenvaLixSinglePicker;
            var productId = Convert.ToInt32(productPicker.GetSelectedValue());
            var product = Product.Get(productId);

            var freeGiftId = 0;
            // A missing or non-numeric FreeGiftId leaves freeGiftId at 0, which the next line
            // treats as a request for a new award.
            int.TryParse(Request.QueryString["FreeGiftId"], out freeGiftId);

            var freeGiftAward = freeGiftId == 0 ? new FreeGiftAward() : FreeGiftAward.Get(freeGiftId);

            freeGiftAward.Sku = product.Sku;
            freeGiftAward.VariantSku = product.VariantSku;
            freeGiftAward.Save();
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(new[]
            {
                JavaScriptFactory.ContentFrameFunction(string.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", Common.Id, Common.ParentId)),
                JavaScriptFactory.CloseModalWindowFunction(),
            }));
        }
    }
}
