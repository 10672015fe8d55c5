using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
	/// <summary>
	/// Dialog that stores the chosen products on a product target as an encoded SKU string.
	/// </summary>
	public class SelectProductTarget : ProtectedPage
	{
		protected System.Web.UI.WebControls.Localize Localize5;
		protected System.Web.UI.WebControls.PlaceHolder ProductsSelector;
		protected System.Web.UI.WebControls.Button SaveButton;

		protected void Page_Load(object sender, EventArgs e)
		{
			// I18N ready
			SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();

			// THIS PAGE IS A DIALOG 
			// ITS PURPOSE IS TO ASSIGN A PRODUCT TO A PRODUCT TARGET
			// IT CAN BE ACCESSED WHEN YOU EDIT A CAMPAIGN ITEM 
			// WE TREAT IT AS A STAND-ALONE PAGE

			var targetId = 0;
			// If TargetId is missing or invalid it stays 0, and ProductTarget.Get(0) is still
			// called here.
			int.TryParse(Request.QueryString["TargetId"], out targetId); // This query string contains the id of the target so we can highlight correct in the dialog

			// If more targets is assigned we need to specify it to the picker
			var selectedProducts = ObjectFactory.Instance.Resolve<IRepository<ProductView>>()
				.Select(new ProductTargetProductsQuery(ProductTarget.Get(targetId).Skus)).Select(x => x.ProductId.ToString()).ToList();

			// The picker is the only control in the placeholder, which SaveButton_Clicked relies
			// on when it reads index 0.
			ProductsSelector.Controls.Add(new ZenvaLixMultiPicker("selectedProducts", selectedProducts,
				TreeSection.VariantSearchFind, PickerType.ProductEntirely));
		}

		protected void SaveButton_Clicked(object sender, EventArgs e)
		{
			var picker = ProductsSelector.Controls[0] as ZenvaLixMultiPicker;
			var selectedProductIds = picker.GetSelectedValues();

			var products = ObjectFactory.Instance.Resolve<IRepository<ProductView>>()
				.Select(new ProductViewByProductIdsQuery(selectedProductIds.Select(x => Convert.ToInt32(x)).ToList()))
				.ToList();

			int targetId;
			int.TryParse(Request.QueryString["TargetId"], out targetId);
			// TargetId 0 creates a new target rather than loading an existing one.
			var productTarget = targetId == 0 ? new EntitiesV2.ProductTarget() : ProductTarget.Get(targetId);

			// Set values for the page send back, so when campaign is saved it display current values 
			productTarget.Skus = SetSelectedSkusByProductView(products);
			productTarget.Save();

			// Refresh and close the modal window
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
				JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.ContentFrameFunction(String.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
					JavaScriptFactory.CloseModalWindowFunction()));
		}

		/// <summary>
		/// Builds entries of the form "Sku|VariantSku;" or "Sku;". For example, products A with
		/// variant V1 and B with no variant give "A|V1;B;". An empty selection gives "".
		/// </summary>
		private string SetSelectedSkusByProductView(IEnumerable<ProductView> selectedProducts)
		{
			var builder = new StringBuilder();
			foreach (var product in selectedProducts)
			{
				builder.Append(product.Sku);
				if (!string.IsNullOrEmpty(product.VariantSku))
				{
					builder.Append('|');
					builder.Append(product.VariantSku);
				}
				builder.Append(';');
			}
			return builder.ToString();
		}
	}
}
