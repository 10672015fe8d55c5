/*
 * An admin control that creates either a category or a product under the tree node named by the
 * "nodeID" query string. On the first request, DataBind fills the Category/Product radio list and
 * binds the definition drop-down to the list that matches the selected mode, and changing the
 * radio selection rebinds it. After validation, CreateButton_Clicked either reuses or creates a
 * category, or saves a new product and links it to the parent category, then passes that item's
 * edit URL to BuildAndRegisterCreatedScript. The parent category and catalog ids both come from
 * parsing nodeID with a prefix stripped, and -1 marks "no category".
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Umbraco.UI;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Configuration;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class CreateCategoryOrProduct : UmbracoCreateEntityUserControl
    {
        /// <summary>
        /// Caches for the two definition lists, filled on first access by the properties below and
        /// then reused for the rest of this control instance's life.
        /// </summary>
        private IList<ProductDefinition> _productDefinitions;
        private IList<Definition> _categoryDefinitions;

        private enum CatalogItemCreateMode
        {
            Product,
            Category
        }

        /// <summary>
        /// Any selected value other than "Product", including no selection at all, counts as
        /// Category mode.
        /// </summary>
        private CatalogItemCreateMode Mode
        {
            get { return ((CreateType.SelectedValue == "Product") ? CatalogItemCreateMode.Product : CatalogItemCreateMode.Category); }
        }

        protected IList<ProductDefinition> ProductDefinitions
        {
            get { return _productDefinitions ?? (_productDefinitions = ProductDefinition.All().ToList()); }
        }

        protected IList<Definition> CategoryDefinitions
        {
            // Only definitions whose DefinitionTypeId equals 1 are offered when creating a
            // category.
            get { return _categoryDefinitions ?? (_categoryDefinitions = Definition.Find(a => a.DefinitionTypeId == 1).ToList()); }
        }

        protected bool IsCatalogLevel
        {
            get
            {
                // For example, nodeID "ProductCatalog_3" does not contain "Category_", so it stays
                // unparseable, GetParentCategoryId returns -1, and this is true. "Category_12"
                // parses to 12, so it is false.
                return GetParentCategoryId() == -1;
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();

            // DataBind appends the radio items, so it runs only on the first request. Postbacks
            // keep the existing list.
            if (Page.IsPostBack) return;
            
            DataBind();
        }

        public override void DataBind()
        {
            base.DataBind();

            // At catalog level Category is preselected and Product is disabled, so a product can
            // only be created inside a category. Below catalog level Product is preselected.
            CreateType.Items.Add(new ListItem
            {
                Value = "Category",
                Text = "Category",
                Selected = IsCatalogLevel
            });
            CreateType.Items.Add(new ListItem
            {
                Value = "Product",
                Text = "Product",
                Selected = !IsCatalogLevel,
                Enabled = !IsCatalogLevel
            });

            // This runs after the items are added, so Mode reads the selection that was just made.
            BindToSelectedDefinitionList();
        }

        protected void CreateType_Changed(object sender, EventArgs e)
        {
            BindToSelectedDefinitionList();
        }

        private void BindToSelectedDefinitionList()
        {
            switch (Mode)
            {
                case CatalogItemCreateMode.Product:
                    DefinitionDropDown.DataSource = ProductDefinitions;
                    break;
                case CatalogItemCreateMode.Category:
                    DefinitionDropDown.DataSource = CategoryDefinitions;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            DefinitionDropDown.DataBind();
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // IsValid includes the result of UniqueName_ServerValidate, so a duplicate name or SKU
            // stops creation here.
            if (!Page.IsValid) return;

            string url = "";

            if (Mode == CatalogItemCreateMode.Category)
            {
                var category = CreateCategory(NameTextBox.Text);
                url = GetEditCategoryUrl(category);
            }
            else if (Mode == CatalogItemCreateMode.Product)
            {
                // The drop-down value is the product definition id, because in Product mode it was
                // bound to ProductDefinitions.
                var definition = ProductDefinition.SingleOrDefault(x => x.ProductDefinitionId == Convert.ToInt32(DefinitionDropDown.SelectedValue));

                // The entered name also becomes the SKU, which is why the validator checks SKUs
                // against the name text.
                Product item = new Product()
                {
                    Name = NameTextBox.Text,
                    Sku = NameTextBox.Text,
                    ProductDefinition = definition,
                    DisplayOnSite = true,
                    AllowOrdering = true
                };
                // The product is saved first and then linked to its parent category through a
                // separate CategoryProductRelation record.
                item.Save();

                var parentCategory = Category.SingleOrDefault(x => x.CategoryId == GetParentCategoryId());

                var categoryRelation = new CategoryProductRelation
                                           {
                                               Product = item,
                                               Category = parentCategory
                                           };

                categoryRelation.Save();

                url = GetCreateProductUrl(item);
            }
            else
                throw new InvalidOperationException("Unknown value: " + CreateType.SelectedValue);

            // In either mode, url now holds the edit page of the item just created.
            BuildAndRegisterCreatedScript(url);
        }

        private Category CreateCategory(string name)
        {
            // Reuses any non-deleted category with the same name, with no catalog filter.
            // Otherwise it creates one with defaults in the parent catalog. A reused category then
            // gets the new definition and, below catalog level, the new parent.
            var category = Category.SingleOrDefault(c => c.Name == name && !c.Deleted) ?? new CategoryFactory().NewWithDefaults(
                                                                                               GetParentCatalog(), name);

            var definition = Definition.SingleOrDefault(x => x.DefinitionId == Convert.ToInt32(DefinitionDropDown.SelectedValue));

            var parentCategoryId = GetParentCategoryId();

            category.Definition = definition;
            category.DisplayOnSite = true;

            // At catalog level the parent is left untouched, so it stays as it was on a reused
            // category.
            if (parentCategoryId != -1)
                category.ParentCategory = Category.SingleOrDefault(x => x.CategoryId == parentCategoryId);
            
            category.Deleted = false;
            
            category.Save();

            return category;
        }

        /// <summary>
        /// Gets the edit category URL.
        /// 
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>a url a formatted as /umbraco/zenvalix/catalog/EditCategory.aspx?id=1&productcatalogid=1</returns>
        private string GetEditCategoryUrl(Category category)
        {
            // The placeholders are out of order. For catalog 3, nodeID "ProductCatalog_3" and new
            // category 15, the result is
            // ...EditCategory.aspx?id=15&productcatalogid=3&parentcategoryid=-1&activeTab=EditCategoryBaseProperties.ascx.
            return string.Format("/umbraco/zenvalix/catalog/EditCategory.aspx?id={2}&productcatalogid={0}&parentcategoryid={1}&activeTab={3}",
                        GetParentProductCatalogId(),
                        GetParentCategoryId(),
                        category.CategoryId, "EditCategoryBaseProperties.ascx");
        }

        private string GetCreateProductUrl(Product product)
        {
            return string.Format("/umbraco/zenvalix/catalog/EditProduct.aspx?parentcategoryid={0}&id={1}", GetParentCategoryId(), product.ProductId);
        }

        /// <summary>
        /// Gets the parent product catalog id.
        /// 
        /// </summary>
        /// <returns>Product catalog id from query string or parent product catalog id if not present</returns>
        private int GetParentProductCatalogId()
        {
            // "ProductCatalog_3" becomes "3", which gives 3. For "Category_12" nothing is
            // replaced, parsing fails, and the catalog id is read from category 12 instead.
            string value = Request.QueryString["nodeID"].Replace("ProductCatalog_", string.Empty);

            int productCatalogId;
            if (int.TryParse(value, out productCatalogId)) return productCatalogId;

            // Single expects exactly one category with the parent id.
            return Category.Find(c => c.CategoryId == GetParentCategoryId()).Single().ProductCatalogId;
        }

        protected int GetParentCategoryId()
        {
            // Shares nodeID with GetParentProductCatalogId. Only the "Category_" form yields an
            // id; anything else yields -1.
            string value = Request.QueryString["nodeID"].Replace("Category_", string.Empty);

            int categoryId;
            if (int.TryParse(value, out categoryId)) return categoryId;

            return -1;
        }

        private ProductCatalog GetParentCatalog()
        {
            return 
                ProductCatalog.SingleOrDefault(c => c.ProductCatalogId == GetParentProductCatalogId());
        }

        protected void UniqueName_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Category names are checked only when the configuration flag is on, and only among
            // non-deleted categories in the same catalog. Product names are checked against every
            // existing SKU. Category mode with the flag off always passes.
            if (Mode == CatalogItemCreateMode.Category && CommerceConfiguration.Catalog.EnforceCategoryNameUniquenessWithinCatalogs)
            {
                args.IsValid = !Category.Exists(c => c.Name == NameTextBox.Text && c.ProductCatalogId == GetParentProductCatalogId() && !c.Deleted);
            }
            else if (Mode == CatalogItemCreateMode.Product)
            {
                args.IsValid = !Product.Exists(x => x.Sku == NameTextBox.Text);
            }
            else
                args.IsValid = true;
        }

    }
}
