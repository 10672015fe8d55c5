/*
 * Dialog for choosing the product catalog group of a campaign target, whose id comes from the
 * TargetId query string. The target keeps only a group name, so loading maps that name back to a
 * group id to preselect a single picker. Saving maps the picked id to a ProductCatalogGroupView
 * and stores its sanitized name. A script then reloads the campaign item editor in the content
 * frame and closes the modal.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ProductCatalogGroupTarget = ZenvaLix.EntitiesV2.ProductCatalogGroupTarget;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public class SelectProductCatalogGroupTarget : ProtectedPage
    {
        protected System.Web.UI.WebControls.Localize Localize1;
        protected System.Web.UI.WebControls.PlaceHolder CatalogsSelector;
        protected System.Web.UI.WebControls.Button SaveButton;

        protected void Page_Load(object sender, EventArgs e)
        {
			// I18N ready
			SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();

            int targetId;
            // A missing or non-numeric TargetId leaves 0 here.
            int.TryParse(Request.QueryString["TargetId"], out targetId);

            var productCatalogGroupName =
                EntitiesV2.ProductCatalogGroupTarget.Get(targetId).Name;

            // The first group with the same name wins; with no match the id is 0, so the picker
            // starts with "0".
            var productCatalogGroupId = ProductCatalogGroup.All().Where(x => x.Name == productCatalogGroupName)
                .Select(x=>x.ProductCatalogGroupId).FirstOrDefault();

            CatalogsSelector.Controls.Add(new ZenvaLixSinglePicker("selectedProductCatalogGroups", productCatalogGroupId.ToString(), TreeSection.CatalogSearchFind, PickerType.ProductCatalogGroup));
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            var picker = CatalogsSelector.Controls[0] as ZenvaLixSinglePicker;
            int productCatalogGroupId;
            var validProductCatalogGroupId = int.TryParse(picker.GetSelectedValue(), out productCatalogGroupId);
            // An unparseable or non-positive pick closes the dialog without saving anything.
            if (!validProductCatalogGroupId || productCatalogGroupId <= 0)
            {
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
					JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction()));
                return;
            }

            var productCatalogGroupView =
				ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroupView>>()
                .Select(new global::ZenvaLix.EntitiesV2.Queries.Catalog.ProductCatalogGroupViewByProductCatalogGroupIdsQuery(new[] { productCatalogGroupId }))
                .FirstOrDefault();
            
            int targetId;
            int.TryParse(Request.QueryString["TargetId"], out targetId);
            // Id 0 creates a new target instead of loading an existing one.
            ProductCatalogGroupTarget productCatalogGroupTarget = targetId == 0 ? new ProductCatalogGroupTarget() : ProductCatalogGroupTarget.Get(targetId);

            // Only the name is stored, which is why Page_Load has to look the group up by name.
            productCatalogGroupTarget.Name = TextSanitizer.SanitizeInput(productCatalogGroupView.Name);
            productCatalogGroupTarget.Save();

            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.ContentFrameFunction(String.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
					JavaScriptFactory.CloseModalWindowFunction()));
        }


    }
}
