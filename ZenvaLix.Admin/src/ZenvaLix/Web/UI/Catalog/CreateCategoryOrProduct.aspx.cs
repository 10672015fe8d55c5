/*
 * Lets an admin create either a category or a product under the catalog node or category named in
 * the query string, using one name field and a definition drop-down. On first load, DataBind
 * offers Category and Product as choices, but Product can be chosen only below catalog level and
 * only when the security service allows it. BindSpecificToMode then fills the drop-down with
 * product or category definitions to match the choice, and it runs again whenever the choice
 * changes. On a valid click, CreateButton_Clicked builds the entity, runs it through the
 * "SaveCategory" or "SaveProduct" pipeline and registers a script with the edit URL. Every
 * placement decision comes from GetParentCategoryId and GetParentProductCatalogId, which read the
 * query string on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog
{
    /// <summary>
    /// Page code-behind whose load handler is empty; it declares only a localized label.
    /// </summary>
    public class CreateCategoryOrProductPage : Page
    {
        protected Localize Localize1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Creation form control; its server validators and the click handler all read the same
    /// NameTextBox, which is a category name or a product SKU depending on Mode.
    /// </summary>
    public class CreateCategoryOrProduct : CreateEntityUserControl
    {
        protected Localize NameLocalize;
        protected TextBox NameTextBox;
        protected RequiredFieldValidator NameRequiredFieldValidator;
        protected CustomValidator UniqueNameServerValidator;
        protected CustomValidator UniqueSkuServerValidator;
        protected CustomValidator SkuLengthValidator;
        protected RadioButtonList CreateType;
        protected DropDownList DefinitionDropDown;
        protected Button CreateButton;

        public ICategoryFactory CategoryFactory
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ICategoryFactory>();
            }
        }

        /// <summary>
        /// Any selected value other than "Product", including no selection, counts as Category.
        /// </summary>
        private CatalogItemCreateMode Mode
        {
            get
            {
                switch (CreateType.SelectedValue)
                {
                    case "Product":
                        return CatalogItemCreateMode.Product;
                    default:
                        return CatalogItemCreateMode.Category;
                }
            }
        }

        private IList<ProductDefinition> _productDefinitions;
        /// <summary>
        /// Loaded once per control instance and cached, so switching the mode back and forth in one
        /// request queries only once.
        /// </summary>
        protected IList<ProductDefinition> ProductDefinitions
        {
            get
            {
                return _productDefinitions ?? (_productDefinitions = ProductDefinition.All().ToList());
            }
        }

        private IList<Definition> _categoryDefinitions;
        /// <summary>
        /// Keeps only definitions whose type id equals 1, and caches the list like
        /// ProductDefinitions.
        /// </summary>
        protected IList<Definition> CategoryDefinitions
        {
            get
            {
                return _categoryDefinitions ?? (_categoryDefinitions = Definition.Find(x => x.DefinitionType.DefinitionTypeId == 1).ToList());
            }
        }

        /// <summary>
        /// True when no parent category id can be parsed from the query string, e.g. nodeID
        /// "productCatalog_7" makes GetParentCategoryId return -1.
        /// </summary>
        protected bool IsCatalogLevel
        {
            get
            {
                return GetParentCategoryId() == -1;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the two radio items from being added again
            // on each postback.
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        public override void DataBind()
        {
            base.DataBind();

            // The permission is checked against the parent catalog, not the parent category.
            var canCreateProduct = ObjectFactory.Instance.Resolve<ISecurityService>()
                .CanCreateProduct(GetParentCatalog());

            // Category is preselected whenever Product is not allowed, so exactly one item starts
            // selected: at catalog level, or with the permission denied, Category is selected and
            // Product is disabled.
            CreateType.Items.Add(new ListItem
            {
                Value = "Category",
                Text = GetLocalResourceObject("Category").ToString(),
                Selected = IsCatalogLevel || !canCreateProduct
            });
            CreateType.Items.Add(new ListItem
            {
                Value = "Product",
                Text = GetLocalResourceObject("Product").ToString(),
                Selected = !IsCatalogLevel && canCreateProduct,
                Enabled = !IsCatalogLevel && canCreateProduct
            });

            // Fills the definition drop-down and label for whichever item was just preselected.
            BindSpecificToMode();
        }

        /// <summary>
        /// Rebinds the drop-down so its definitions match the new choice.
        /// </summary>
        protected void CreateType_Changed(object sender, EventArgs e)
        {
            BindSpecificToMode();
        }

        private void BindSpecificToMode()
        {
            // The default branch cannot be reached, because Mode returns only Product or Category.
            switch (Mode)
            {
                case CatalogItemCreateMode.Product:
                    DefinitionDropDown.DataSource = ProductDefinitions;
                    NameLocalize.Text = GetLocalResourceObject("SKU") as string;
                    break;
                case CatalogItemCreateMode.Category:
                    DefinitionDropDown.DataSource = CategoryDefinitions;
                    NameLocalize.Text = GetLocalResourceObject("Name.Text") as string;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            DefinitionDropDown.DataBind();
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // The click handler stops here if any validator failed, including the uniqueness and
            // SKU-length checks below.
            if (!Page.IsValid)
            {
                return;
            }

            string url = "";

            // The sanitized name is used for both creation paths, while the validators check the
            // raw text box value.
            string name = TextSanitizer.SanitizeInput(NameTextBox.Text);

            if (Mode == CatalogItemCreateMode.Category)
            {
                var category = CreateCategory(name);

                PipelineFactory.Create<Category>("SaveCategory").Execute(category);

                url = GetEditCategoryUrl(category);
            }
            else if (Mode == CatalogItemCreateMode.Product)
            {
                // The drop-down value is the definition id, bound from ProductDefinitions in
                // product mode.
                var productDefinition = ProductDefinition.Get(Convert.ToInt32(DefinitionDropDown.SelectedValue));

                //we have limitation to length of SKU column. Otherwise the saving will fail and empty product will be shown
                var sku = name.Length > 30 ? name.Substring(0, 30) : name;

                var product = new Product
                {
                    Name = name,
                    Sku = sku,
                    ProductDefinition = productDefinition,
                    DisplayOnSite = true,
                    AllowOrdering = true
                };

                var languageService = ObjectFactory.Instance.Resolve<ILanguageService>();

                // Each language returned by the language service gets a description whose display
                // name is the entered name, so the product has a display name in each of those
                // languages.
                var languages = languageService.GetAllLanguages();
                foreach (var language in languages)
                {
                    product.AddProductDescription(new ProductDescription { DisplayName = name, CultureCode = language.CultureCode });
                }

                // The product is linked to the category whose id comes from the query string, with
                // int.MaxValue passed as the second argument.
                var parentCategory = Category.Get(GetParentCategoryId());
                product.AddCategory(parentCategory, int.MaxValue);

                PipelineFactory.Create<Product>("SaveProduct").Execute(product);

                url = GetCreateProductUrl(product);
            }
            else
            {
                // Unreachable in practice, because Mode maps every value to one of the two
                // branches above.
                throw new InvalidOperationException("Unknown value: " + CreateType.SelectedValue);
            }

            // The URL of the new entity's edit page is passed on, so the client script can open
            // it.
            BuildAndRegisterCreatedScript(url);
        }

        private Category CreateCategory(string name)
        {
            // Reuses a category that is not deleted and has the same name in the same catalog
            // instead of creating a duplicate, so an existing one gets its definition and
            // placement overwritten.
            var existingCategory = Category.FirstOrDefault(x => x.Name == name
                                                               && x.ProductCatalog == GetParentCatalog()
                                                               && !x.Deleted);

            var category = existingCategory ?? CategoryFactory.NewWithDefaults(GetParentCatalog(), name);

            // The drop-down holds category definition ids in this mode.
            var definition = Definition.Get(Convert.ToInt32(DefinitionDropDown.SelectedValue));
            var parentCategoryId = GetParentCategoryId();
            category.Definition = definition;
            category.DisplayOnSite = true;

            GetParentCatalog().AddCategory(category);

            var parentCategory = Category.Get(parentCategoryId);

            // If no category exists for the parsed parent id, for example -1 at catalog level, the
            // category is made top-level by clearing its parent.
            if (parentCategory != null)
            {
                parentCategory.AddCategory(category);
            }
            else
            {
                category.ParentCategory = null;
            }

            GetParentCatalog().AddCategory(category);

            // The returned category is always marked as not deleted before it is saved.
            category.Deleted = false;

            return category;
        }

        private string GetEditCategoryUrl(Category category)
        {
            // Argument order differs from placeholder order: with catalog 7, parent 42 and
            // category 99 this gives
            // "/catalog/EditCategory.aspx?id=99&productcatalogid=7&parentcategoryid=42".
            return string.Format("/catalog/EditCategory.aspx?id={2}&productcatalogid={0}&parentcategoryid={1}", GetParentProductCatalogId(), GetParentCategoryId(), category.CategoryId);
        }

        private string GetCreateProductUrl(Product product)
        {
            return string.Format("/catalog/EditProduct.aspx?parentcategoryid={0}&id={1}", GetParentCategoryId(),
                product.ProductId);
        }

        private int GetParentProductCatalogId()
        {
            string productCatalogId = "";
            // nodeID takes priority over ParentProductCatalogId; for example, "productCatalog_7"
            // becomes "7".
            if (!string.IsNullOrWhiteSpace(Request.QueryString["nodeID"]))
            {
                productCatalogId = Request.QueryString["nodeID"].Replace("productCatalog_", string.Empty);
            }
            else
            {
                productCatalogId = Request.QueryString["ParentProductCatalogId"];
            }

            int result;
            // When the value does not parse, such as nodeID "Category_42", the catalog is taken
            // from the parent category instead.
            if (!int.TryParse(productCatalogId, out result))
            {
                return Category.Get(GetParentCategoryId()).ProductCatalog.ProductCatalogId;
            }
            return result;
        }

        protected int GetParentCategoryId()
        {
            string parentCategoryId = "";
            // nodeID "Category_42" becomes "42"; otherwise the parentCategoryId parameter is used.
            if (!string.IsNullOrWhiteSpace(Request.QueryString["nodeID"]))
            {
                parentCategoryId = Request.QueryString["nodeID"].Replace("Category_", string.Empty);
            }
            else
            {
                parentCategoryId = Request.QueryString["parentCategoryId"];
            }

            int result;
            // -1 marks catalog level and is what IsCatalogLevel tests for.
            if (!int.TryParse(parentCategoryId, out result))
            {
                return -1;
            }
            return result;
        }

        private ProductCatalog GetParentCatalog()
        {
            // Resolves the catalog id again for each candidate compared, and returns null if no
            // catalog matches.
            return ProductCatalog.SingleOrDefault(c => c.ProductCatalogId == GetParentProductCatalogId());
        }

        protected void UniqueName_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The name check runs only in category mode and only when the catalog configuration
            // enforces unique names; it looks only at categories that are not deleted in the same
            // catalog.
            if (Mode == CatalogItemCreateMode.Category && ObjectFactory.Instance.Resolve<CatalogConfiguration>().EnforceCategoryNameUniquenessWithinCatalogs)
            {
                args.IsValid = !Category.Exists(x => x.Name == NameTextBox.Text
                                                     && x.ProductCatalog.ProductCatalogId == GetParentProductCatalogId()
                                                     && !x.Deleted);

                return;
            }

            args.IsValid = true;
        }

        protected void UniqueSku_ServerValidate(object source, ServerValidateEventArgs args)
        {
            if (Mode == CatalogItemCreateMode.Product)
            {
                // Any existing product with the same SKU fails the check, regardless of catalog.
                args.IsValid = !Product.Exists(x => x.Sku == NameTextBox.Text);
                return;
            }

            args.IsValid = true;
        }

        protected void SkuLength_ServerValidate(object source, ServerValidateEventArgs args)
        {
            if (Mode == CatalogItemCreateMode.Product)
            {
                // The limit matches the 30-character truncation in CreateButton_Clicked; for
                // example, a 31-character SKU is rejected here before truncation is reached.
                args.IsValid = args.Value.Length <= 30;
                return;
            }

            args.IsValid = true;
        }

        /// <summary>
        /// Only Product and Category exist, which is why Mode and the click handler have no third
        /// case.
        /// </summary>
        private enum CatalogItemCreateMode
        {
            Product,
            Category
        }
    }
}
