using ZenvaLix.EntitiesV2;
using System;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
	/// <summary>
	/// Dialog that sets a product catalog target to one picked catalog, stored by name.
	/// </summary>
	public class SelectProductCatalogTarget : ProtectedPage
	{
		protected System.Web.UI.WebControls.Localize Localize5;
		protected System.Web.UI.WebControls.PlaceHolder CatalogSelectorPlaceHolder;
		protected System.Web.UI.WebControls.Button SaveButton;

		protected void Page_Load(object sender, EventArgs e)
		{
			// I18N ready
			SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();

			SetupCatalogPicker();
		}

		private void SetupCatalogPicker()
		{
			// Clearing first means the picker is always the only child, which SaveButton_Clicked
			// depends on when it reads index 0.
			CatalogSelectorPlaceHolder.Controls.Clear();

			// We want a single picker, so we can select one product catalog as the target
			CatalogSelectorPlaceHolder.Controls.Add(new ZenvaLixSinglePicker("SelectedProductCatalog", "", TreeSection.CatalogSearchFind, PickerType.ProductCatalog));
		}

		/// <summary>
		/// An empty, non-numeric or non-positive selection closes the dialog without saving.
		/// </summary>
		protected void SaveButton_Clicked(object sender, EventArgs e)
		{
			// THIS PAGE IS A DIALOG 
			// ITS PURPOSE IS TO ASSIGN UP A CATALOG TARGET A ISELECTED PRODUCT CATALOG
			// IT CAN BE ACCESSED WHEN YOU EDIT CAMPAIGN ITEMS
			// WE TREAT IT AS A STAND-ALONE PAGE

			int productCatalogId;
			if (!int.TryParse((CatalogSelectorPlaceHolder.Controls[0] as ZenvaLixSinglePicker).GetSelectedValue(), out productCatalogId) || productCatalogId <= 0)
			{
				Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
					JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction()));
				return;
			}
			var productCatalog = ProductCatalog.Get(productCatalogId);

			int targetId;
			int.TryParse(Request.QueryString["TargetId"], out targetId);
			ProductCatalogTarget productCatalogTarget = ProductCatalogTarget.Get(targetId);
			
			productCatalogTarget.Name = TextSanitizer.SanitizeInput(productCatalog.Name);
			productCatalogTarget.Save();

			// Refresh and close the modal window
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
				JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.ContentFrameFunction(String.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
					JavaScriptFactory.CloseModalWindowFunction()));
		}
	}
}
