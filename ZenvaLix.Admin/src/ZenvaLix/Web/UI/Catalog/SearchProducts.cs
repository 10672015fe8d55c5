/*
 * Lets an admin search products by SKU, variant SKU, name, description, product definition,
 * catalog and catalog group, and lists the matching summaries in a repeater. On first load,
 * Page_Load fills the three drop-downs and puts an "All" entry with value -1 at the top of each.
 * The results panel is visible only on postback. SearchButton_Clicked turns the inputs into a
 * ProductSearchSummaryQuery and binds the repository's results to ProductRepeater. The protected
 * Get* helpers take one bound item as object, cast it through GetProductSummary, and return
 * sanitized text, links or a rounded price for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog
{
    public class SearchProducts : UserControl
    {
		/// <summary>
		/// Placeholder the text helpers return when the summary field they read is empty.
		/// </summary>
		private const string DEFAULT_VALUE = "n/a";

		protected TextBox ProductSkuNumber;
		protected TextBox ProductVariantSkuNumber;
		protected TextBox ProductName;
		protected TextBox ProductDescription;
		protected DropDownList ProductDefinitions;
		protected DropDownList ProductCatalogGroups;
		protected DropDownList ProductCatalogs;
		protected Button SearchButton;
		protected Panel SearchResults;
		protected Repeater ProductRepeater;

		/// <summary>
		/// Resolved from ObjectFactory on every access; it is not cached in the control.
		/// </summary>
		protected ITextSanitizer TextSanitizer
		{
			get
			{
				return ObjectFactory.Instance.Resolve<ITextSanitizer>();
			}
		}

		/// <summary>
		/// Throws NullReferenceException when o is null or of another type, so every helper stops
		/// here instead of reading a null summary.
		/// </summary>
		private ProductSearchSummary GetProductSummary(object o)
		{
			var product = o as ProductSearchSummary;
			if(!(o is ProductSearchSummary))
			{
				throw new NullReferenceException("product summary is null");
			}

			return product;
		}

		protected string GetCurrency(object o)
		{
			var summary = GetProductSummary(o);
			if(string.IsNullOrEmpty(summary.PriceCurrency))
			{
				return DEFAULT_VALUE;
			}

			return TextSanitizer.SanitizeOutput(summary.PriceCurrency);
		}

		protected decimal GetPrice(object o)
		{
			var summary = GetProductSummary(o);
			// decimal.Round uses banker's rounding by default, so 2.345 becomes 2.34 and 2.355
			// becomes 2.36.
			return decimal.Round(summary.PriceAmount, 2);
		}

		protected string GetCategory(object o)
		{
			var summary = GetProductSummary(o);
			if(string.IsNullOrEmpty(summary.CategoryName))
			{
				return DEFAULT_VALUE;
			}

			return TextSanitizer.SanitizeOutput(summary.CategoryName);
		}

		protected string GetDisplayName(object o)
		{
			var summary = GetProductSummary(o);
			// Only null gives the placeholder; an empty display name is still passed to the
			// sanitizer.
			if(summary.DisplayName == null)
			{
				return DEFAULT_VALUE;
			}

			return TextSanitizer.SanitizeOutput(summary.DisplayName);
		}

		protected string GetName(object o)
		{
			var summary = GetProductSummary(o);
			// A variant shows its parent's name first, e.g. "Shirt - Red", and the joined string
			// is sanitized as one value.
			if(string.IsNullOrEmpty(summary.ParentName))
			{
				return TextSanitizer.SanitizeOutput(summary.Name);
			}

			return TextSanitizer.SanitizeOutput(string.Format("{0} - {1}", summary.ParentName, summary.Name));
		}

		protected string GetProductDefinitionLink(object o)
		{
			var summary = GetProductSummary(o);
			return string.Format("../settings/definitions/editproductdefinition.aspx?id={0}", summary.ProductDefinitionId);
		}

		protected string GetProductDefinitionName(object o)
		{
			var summary = GetProductSummary(o);
			return TextSanitizer.SanitizeOutput(summary.ProductDefinitionDisplayName);
		}

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

                ProductCatalogGroups.DataSource = securityService.GetProductCatalogGroups();
                ProductCatalogGroups.DataBind();
                // "-1" is the value SearchButton_Clicked reads as "no filter". It is inserted
                // after DataBind so the entry stays first.
                ProductCatalogGroups.Items.Insert(0, new ListItem(GetLocalResourceObject("All").ToString(), "-1"));

                ProductCatalogs.DataSource = securityService.GetProductCatalogs();
                ProductCatalogs.DataBind();
                ProductCatalogs.Items.Insert(0, new ListItem(GetLocalResourceObject("All").ToString(), "-1"));

                ProductDefinitions.DataSource = ProductDefinition.All().OrderBy(definition => definition.Name);
                ProductDefinitions.DataBind();
                ProductDefinitions.Items.Insert(0, new ListItem(GetLocalResourceObject("All").ToString(), "-1"));
            }

	        // Runs on every request, outside the postback check, so the results panel is hidden on
	        // first load and shown after a search.
	        SearchResults.Visible = IsPostBack;
        }

		protected string GetProductLink(object o)
		{
			var summary = GetProductSummary(o);
			int categoryId = summary.CategoryId;
			// A variant row links to its parent product with the variants tab open; any other row
			// opens the base-properties tab.
			if (summary.ParentProductId.HasValue)
			{
				return string.Format("EditProduct.aspx?id={0}&activeTab={1}&parentcategoryId={2}", summary.ParentProductId.Value, "EditProductVariants.ascx", categoryId);
			}
			return string.Format("EditProduct.aspx?id={0}&activeTab={1}&parentcategoryId={2}", summary.ProductId, "EditProductBaseProperties.ascx", categoryId);
		}

		protected string GetSkuAndVariantNumber(object o)
		{
			var summary = GetProductSummary(o);
			if(string.IsNullOrEmpty(summary.VariantSku))
			{
				return TextSanitizer.SanitizeOutput(summary.Sku);
			}

			return TextSanitizer.SanitizeOutput(summary.Sku + " - " + summary.VariantSku);
		}

        protected void SearchButton_Clicked(object sender, EventArgs e)
		{
			ProductSearchSummaryQuery productSearchSummaryQuery = new ProductSearchSummaryQuery();

			int productDefinitionId;
			// A non-numeric value or -1 leaves ProductDefinition unset.
			if(int.TryParse(ProductDefinitions.SelectedValue, out productDefinitionId) && productDefinitionId != -1)
			{
				productSearchSummaryQuery.ProductDefinition = ProductDefinition.Get(productDefinitionId);
			}

            int productCatalogId;
			// With no catalog chosen, the query is limited to every catalog the security service
			// returns; it is not left unrestricted.
			if(int.TryParse(ProductCatalogs.SelectedValue, out productCatalogId) && productCatalogId != -1)
            {
                productSearchSummaryQuery.ProductCatalogs = new List<ProductCatalog> { ProductCatalog.Get(productCatalogId) };	    
            }
            else
            {
	            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                productSearchSummaryQuery.ProductCatalogs = securityService.GetProductCatalogs().ToList();
            }

            int productCatalogGroupId;
			// Catalog groups follow the same rule: either the chosen group alone, or all groups
			// the security service returns.
			if (int.TryParse(ProductCatalogGroups.SelectedValue, out productCatalogGroupId) && productCatalogGroupId != -1)
			{
				productSearchSummaryQuery.ProductCatalogGroups = new List<ProductCatalogGroup> { ProductCatalogGroup.Get(productCatalogGroupId) };
			}
			else
			{
				var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
				productSearchSummaryQuery.ProductCatalogGroups = securityService.GetProductCatalogGroups().ToList();
			}

			// Each text box is trimmed, and a value that is blank after trimming leaves its query
			// property unset.
			var skuNumber = ProductSkuNumber.Text.Trim();
			if(!string.IsNullOrEmpty(skuNumber))
			{
				productSearchSummaryQuery.Sku = skuNumber;
			}

			var variantSkuNumber = ProductVariantSkuNumber.Text.Trim();
			if (!string.IsNullOrEmpty(variantSkuNumber))
			{
				productSearchSummaryQuery.VariantSku = variantSkuNumber;
			}

			var name = ProductName.Text.Trim();
			if(!string.IsNullOrEmpty(name))
			{
				productSearchSummaryQuery.Name = name;
			}

			var description = ProductDescription.Text.Trim();
			if( !string.IsNullOrEmpty(description) )
			{
				productSearchSummaryQuery.Description = description;
			}

			var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
			// The search runs against the current culture code, which the query uses for
			// culture-dependent fields.
			productSearchSummaryQuery.CultureCode = localizationContext.CurrentCultureCode;

		    var repository = ObjectFactory.Instance.Resolve<IRepository<ProductSearchSummary>>();

			// ToList runs the query once, before the repeater binds.
			ProductRepeater.DataSource = repository.Select(productSearchSummaryQuery).ToList();
			ProductRepeater.DataBind();
		}
    }
}
