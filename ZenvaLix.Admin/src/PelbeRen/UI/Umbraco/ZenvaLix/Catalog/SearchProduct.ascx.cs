/*
 * Product search control for the catalog admin. On the first request it fills the catalog-group,
 * catalog and definition drop-downs, each with a leading "All" entry whose value is -1. The search
 * button turns every filled-in filter into a ProductSearchQuery and binds the repository's results
 * to the repeater. The protected Get* helpers are called once per repeater row with the bound
 * item. Each casts that item through GetProduct and, where a value is missing, falls back to the
 * parent product's value or to "n/a".
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    using System;
    using System.Linq;
    using System.Web.UI.WebControls;

    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Queries.Catalog;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Infrastructure.Globalization;

    using System.Diagnostics;
    using global::ZenvaLix.Extensions;

    public partial class SearchProducts : System.Web.UI.UserControl
    {
        private const string DEFAULT_VALUE = "n/a";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                ProductCatalogGroups.DataSource = ProductCatalogGroup.All();
                ProductCatalogGroups.DataBind();
                // The "All" entry is inserted after DataBind, because binding would otherwise
                // replace it; its value -1 is what SearchButton_Clicked treats as no filter.
                ProductCatalogGroups.Items.Insert(0, new ListItem(this.GetLocalResourceObject("All").ToString(), "-1"));

                ProductCatalogs.DataSource = ProductCatalog.All();
                ProductCatalogs.DataBind();
                ProductCatalogs.Items.Insert(0, new ListItem(this.GetLocalResourceObject("All").ToString(), "-1"));

                ProductDefinitions.DataSource = ProductDefinition.All().OrderBy(definition => definition.Name);
                ProductDefinitions.DataBind();
                ProductDefinitions.Items.Insert(0, new ListItem(this.GetLocalResourceObject("All").ToString(), "-1"));
            }
            // The results pane is hidden on the first request and shown after any postback,
            // including one that ran no search.
            SearchResultsPanel.Visible = IsPostBack;
            
        }

        /// <summary>
        /// Throws for a null item or an item that is not a Product, so a row bound to any other
        /// type fails here.
        /// </summary>
        private Product GetProduct(object o)
        {
            var product = o as Product;
            if (product == null)
            {
                throw new NullReferenceException("product is null");
            }
            return product;
        }

        protected string GetCurrency(object o)
        {
            var product = GetProduct(o);

            PriceGroupPrice priceGroupPrice = null;
            // Whenever a parent id is set, the currency is taken only from the parent's first
            // price, even if the variant has prices of its own.
            if (product.ParentProductId.HasValue)
            {
                priceGroupPrice = product.ParentProduct.PriceGroupPrices.FirstOrDefault();
            }
            else
            {
                priceGroupPrice = product.PriceGroupPrices.FirstOrDefault();
            }
            
            if(priceGroupPrice == null)
            {
                return DEFAULT_VALUE;
            }


            return priceGroupPrice.PriceGroup.Currency.ISOCode;
        }

        protected string GetPrice(object o)
        {
            var product = GetProduct(o);
            // Unlike GetCurrency, the product's own first price wins, and the parent is used only
            // when there is none. For example, a variant with no prices and a parent priced 12.5
            // shows "12.50" in the current culture's "N" format.
            var priceGroupPrice = product.PriceGroupPrices.FirstOrDefault();
            if (priceGroupPrice == null)
            {
                if (product.ParentProductId.HasValue)
                {
                    return this.GetPrice(product.ParentProduct);
                }

                return 0.0M.ToString("N");
            }
            
            // A price row with a null Price is shown as zero.
            return priceGroupPrice.Price.GetValueOrDefault().ToString("N");

        }

        protected string GetCategory(object o)
        {
            var product = GetProduct(o);
            // The category with the lowest SortOrder comes first.
            var categories = product.CategoryProductRelations.OrderBy(a => a.SortOrder).Select(a => a.Category);

            var category = categories.FirstOrDefault();

            if(category == null)
            {
                if (product.ParentProductId.HasValue) 
                {
                    // Recurses up the parent chain until some product has a category, ending in
                    // "n/a".
                    return this.GetCategory(product.ParentProduct);
                }
                return DEFAULT_VALUE;
            }

            return category.Name;
        }


        protected string GetDisplayName(object o)
        {
            var product = GetProduct(o);

            if (product.ProductDescriptions == null)
            {
                return DEFAULT_VALUE;
            }
      
            var cultureCode = Globalization.CultureCode;

            if(product.ProductDescriptions.Count == 0)
            {
                return DEFAULT_VALUE;
            }

            foreach (ProductDescription pd in product.ProductDescriptions)
            {
                Debug.WriteLine(pd.GetHashCode());
            }
            // SingleOrDefault throws if two descriptions share the current culture code.
            ProductDescription productDescription = product.ProductDescriptions.SingleOrDefault(a => a.CultureCode == cultureCode);

            // Falls back to the first description whenever the culture has no match or an empty
            // name; that name may itself be empty.
            if (productDescription == null || string.IsNullOrEmpty(productDescription.DisplayName))
            {
                return product.ProductDescriptions.FirstOrDefault().DisplayName;
            }

            return productDescription.DisplayName;
        }

        protected string GetProductDefinitionLink(object o)
        {
            var product = GetProduct(o);

            return string.Format("../settings/catalog/editproductdefinition.aspx?id={0}", product.ProductDefinitionId);
        }

        protected string GetProductDefinitionName(object o)
        {
            var product = GetProduct(o);
            return product.ProductDefinition.Name;
        }

        protected string GetProductLink(object o)
        {
            var product = GetProduct(o);
            // Variants take their category from the parent, skipping deleted categories.
            var category = product.IsVariant ? product.ParentProduct.GetCategories().FirstOrDefault(x => !x.Deleted)  : product.GetCategories().FirstOrDefault(x => !x.Deleted);

            // -1 is passed when there is no usable category.
            var categoryId = category != null ? category.CategoryId : -1;

            // A variant links to its parent's edit page on the variants tab, while other products
            // open on their base-properties tab.
            if (product.ParentProductId.HasValue)
                return string.Format("EditProduct.aspx?id={0}&activeTab={1}&parentcategoryId={2}", product.ParentProduct.ProductId, "EditProductVariants.ascx", categoryId);
            else
                return string.Format("EditProduct.aspx?id={0}&activeTab={1}&parentcategoryId={2}", product.ProductId, "EditProductBaseProperties.ascx", categoryId);
        }

        protected string GetSkuAndVariantNumber(object o)
        {
            var product = GetProduct(o);

            // For example, Sku "ABC" and VariantSku "RED" give "ABC - RED", while an empty
            // VariantSku gives "ABC".
            if (string.IsNullOrEmpty(product.VariantSku))
            {
                return product.Sku;
            }

            return product.Sku + " - " + product.VariantSku;
        }

        protected void SearchButton_Clicked(object sender, EventArgs e)
        {
            var query = new ProductSearchQuery();

            string param = ProductDefinitions.SelectedValue;
            int i;
            // A value that does not parse, such as an empty selection, or the -1 "All" value
            // leaves that filter unset.
            if (int.TryParse(param, out i) && i != -1)
                query.ProductDefinitionId = i;

            param = ProductCatalogs.SelectedValue;
            int k;
            if (int.TryParse(param, out k) && k != -1)
                query.ProductCatalogId = k;
            param = ProductCatalogGroups.SelectedValue;
            int j;
            if (int.TryParse(param, out j) && j != -1)
                query.ProductCatalogGroupId = j;

            string sku = ProductSkuNumber.Text.Trim();
            if (!string.IsNullOrEmpty(sku))
                query.Sku = sku;

            var variantSku = ProductVariantSkuNumber.Text.Trim();
            if (!string.IsNullOrEmpty(variantSku))
                query.VariantSku = variantSku;

            var productName = ProductName.Text.Trim();
            if (!string.IsNullOrEmpty(productName))
                query.Name = productName;

            var productDescription = ProductDescription.Text.Trim();
            if (!string.IsNullOrEmpty(productDescription))
                query.Description = productDescription;
            
            var repo = ObjectFactory.Instance.Resolve<IRepository<Product>>();

            // ToList runs the query once, before the repeater binds.
            ProductRepeater.DataSource = repo.Select(query).ToList();
            ProductRepeater.DataBind();
        }
    }
}
