/*
 * Category editor section that lists the category's products with their base price. OnLoad queries
 * product list items for the category and its catalog's price group. It fills each item's price
 * from the group's price with minimum quantity 1 and binds the list to the repeater, sanitizing
 * the currency code once for the markup. GetCommands supplies a toolbar command that opens a modal
 * for adding products, and Show hides the section while the category is new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using static ZenvaLix.Presentation.Resources;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Runtime;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.Catalog
{
	public partial class EditCategoryProducts: ViewEnabledControl<IEditCategoryView>, ISection
	{
		protected Repeater ProductRepeater;

		protected ITextSanitizer TextSanitizer
		{
			// Resolved again on every access rather than cached.
			get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
		}
		protected string SanitizeOutput(object value)
		{
			// Null yields an empty string; anything else is converted with ToString and passed
			// through the sanitizer.
			if (value == null) return string.Empty;
			return TextSanitizer.SanitizeOutput(value.ToString());
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// With no category there is nothing to list, so the repeater stays unbound and
			// Currency stays null.
			if (View.Category == null)
			{
				return;
			}

			var productCatalog = View.Category.ProductCatalog;
			var priceGroup = productCatalog.PriceGroup;
			Currency = TextSanitizer.SanitizeOutput(priceGroup.Currency.ISOCode);

			var categoryProducts = ObjectFactory.Instance.Resolve<IRepository<ProductListItem>>().Select(new CategoryProductListingBackendQuery(View.Category, priceGroup)).ToList();

			var productpricesRepository = ObjectFactory.Instance.Resolve<IRepository<ProductPrice>>();
			foreach (var productQueryResult in categoryProducts)
			{
				// One repository lookup per listed product, matching on product, this price group
				// and a minimum quantity of 1; items without a match keep the amount the query
				// returned.
				var productPrice = productpricesRepository.SingleOrDefault(x => x.Product.Guid == productQueryResult.ProductGuid && x.Price.PriceGroup == priceGroup && x.MinimumQuantity == 1);
				if (productPrice != null)
				{
					productQueryResult.PriceAmount = productPrice.Price.Amount;
				}
			}

			ProductRepeater.DataSource = categoryProducts.ToList();
			ProductRepeater.DataBind();
		}

		protected string Currency;

		public IList<ICommand> GetCommands()
		{
			return new List<ICommand> { new ClientImageCommand
			{
				Icon = Images.Menu.Create,
				Text = (string)GetLocalResourceObject("AddProductText"),
				ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/catalog/dialogs/SetCategoryProducts.aspx?id={0}", QueryString.Common.Id), (string)GetLocalResourceObject("AddProductText"), 800, 700)
			} }; 
		}

		/// <summary>
		/// Existing categories only, since products are attached by category id.
		/// </summary>
		public bool Show { get { return !View.IsNew; } }
	}
}
