/*
 * User control holding a product catalog's base fields. When the view raises Saving, it copies the
 * name, the price group and the VAT display flag into the entity. It also preselects the stored
 * price group, prefills the name for new catalogs and checks that the name is unique.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.WebControls;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
	public class EditProductCatalogBaseProperties : ViewEnabledControl<IEditProductCatalogView>
	{
		#region UI components

		protected TextBox NameTextBox;
		protected DropDownList PriceGroupDropDown;
		protected CheckBox ShowPriceInclVatCheckBox;

		#endregion

		#region Event Handling

		protected void Page_Load(object sender, EventArgs e)
		{
			View.Saving += View_Saving;
		}

		void View_Saving(object sender, EntityCommandEventArgs<ProductCatalog> e)
		{
			e.Entity.Name = NameTextBox.Text;
			// int.Parse throws on an empty or non-numeric value. If no group matches,
			// SingleOrDefault yields null.
			e.Entity.PriceGroup = PriceGroup.SingleOrDefault(x => x.PriceGroupId == int.Parse(PriceGroupDropDown.SelectedValue));
			e.Entity.ShowPricesIncludingVAT = ShowPriceInclVatCheckBox.Checked;
			if (QueryString.Common.IsNew)
			{
				// Only new catalogs get their group, read from the query string.
				e.Entity.ProductCatalogGroup = ProductCatalogGroup.SingleOrDefault(x => x.ProductCatalogGroupId == QueryString.Catalog.ProductCatalogGroupId);
			}
		}

		protected void PriceGroup_DataBound(object sender, EventArgs e)
		{
			// Sets SelectedValue only when the list contains that id, since assigning a missing
			// value throws.
			if (View.Catalog.PriceGroup != null && PriceGroupDropDown.Items.Cast<ListItem>().Where(x => x.Value == View.Catalog.PriceGroupId.ToString()).Any())
				PriceGroupDropDown.SelectedValue = View.Catalog.PriceGroupId.ToString();
		}

		protected void Inventory_DataBound(object sender, EventArgs e)
		{
		}

		protected void NameTextBox_DataBinding(object sender, EventArgs e)
		{
			if (QueryString.Common.IsNew)
			{
				NameTextBox.Text = QueryString.Common.Name;
			}
		}

		protected void UniqueName_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// Fails only when another non-deleted catalog already uses the name. Excluding the
			// current id lets a catalog keep its own name.
			args.IsValid = !ProductCatalog.Exists(c => c.Name == args.Value && !c.Deleted && c.ProductCatalogId != View.ProductCatalogId);
		}


		#endregion
	}
}
