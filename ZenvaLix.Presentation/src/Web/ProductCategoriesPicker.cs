/*
 * Renders a zenvalix-content-tree element whose attributes configure a catalog tree with category
 * checkboxes and preselect the given ids. It reads the chosen ids back from the posted form field
 * named by its form-name attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web
{
	public class ProductCategoriesPicker : Panel
	{
		private const string FormName = "categorySelectedIds";
		public ProductCategoriesPicker(IList<int> categoryIdsSelected):base()
		{
			HtmlGenericControl control = new HtmlGenericControl("zenvalix-content-tree");
			
			control.ID = "Product_Categories";
			// E.g. ids 3, 7 and 12 become "3,7,12"; an empty list gives an empty attribute.
			var preselectedItems = string.Join(",",categoryIdsSelected);
			control.Attributes["pre-selected-values"] = preselectedItems;
			control.Attributes["class"] = "tree";
			control.Attributes["tree"] = "data";
			control.Attributes["has-checkbox-for"] = "productCategory";
			control.Attributes["load-on-compile"] = "true";
			control.Attributes["content-picker-type"] = "catalog";
			control.Attributes["icon-folder"] = "zenvaLix";
			control.Attributes["selected-node-style"] = "none";
			control.Attributes["form-name"] = FormName;
			control.Attributes["has-right-click-menu"] = "false";

			Controls.Add(control);
		}

		public IList<string> GetSelectedCategoryIds()
		{
			var items = HttpContext.Current.Request.Form[FormName];
			// A missing or blank field gives an empty list; ",5,,9" gives "5" and "9", kept as
			// strings.
			return string.IsNullOrWhiteSpace(items) ? new List<string>() : items.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries).ToList();
		}

		
	}
}
