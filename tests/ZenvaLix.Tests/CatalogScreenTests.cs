/*
 * Drives the catalog administration screens as the host would, without a browser. A signed-in
 * back-office request is set up, a screen subclass is opened with its tab view built, values are
 * changed on the entity it holds, and its Saving, Save and Saved delegates are raised through
 * reflection. Create dialogs get a page, an initialization and a click on their private handler,
 * while tree tasks delete by node alias. Each result is read back after a new Request. Further
 * tests cover name validators, tab ids that stay the same between requests, property editors and
 * posted review moderation.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog.Status;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;
using ZenvaLix.Umbraco7.Menu;
using ZenvaLix.Umbraco7.Menu.Tasks;
using ZenvaLix.Web.UI.Catalog;
using ZenvaLix.Web.UI.Controls;
using Umbraco.Web;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Catalog screens (ZenvaLix.Admin) on their code-behind, presenters and the site's wiring: what a screen saves is what its
    /// form's handlers raise (Saving, Save, Saved), with the values its tabs copy onto the entity; the create dialogs are
    /// clicked as posted, the tree's delete tasks called as the host calls them.
    /// </summary>
    [Collection("database")]
    public class CatalogScreenTests
    {
        // The screens as ASP.NET compiles them from their markup (named by the page key the tab builder reads); their tabs
        // stand as literals holding their paths.
        private class umbraco_zenvalix_catalog_editproductcataloggroup_aspx : EditProductCatalogGroup, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_catalog_editproductcatalog_aspx : EditProductCatalog, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_catalog_editcategory_aspx : EditCategory, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_catalog_editproduct_aspx : EditProduct, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        /// <summary>A request of the signed-in administrator, a back-office user as the host knows them.</summary>
        internal static void SignedIn(string url)
        {
            SystemHttpTests.AddBackOfficeUsers();
            SiteCopy.BackOfficeRequest(url);
            // HttpContext's private static AppGlobalResourcesAssembly field is set to the
            // App_GlobalResources assembly, loaded by name, so the screens' global resource
            // lookups have an assembly to read.
            typeof(HttpContext).GetField("AppGlobalResourcesAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Assembly.Load("App_GlobalResources"));
        }

        /// <summary>Opens a screen signed in, with its tab view built as its master page builds it.</summary>
        internal static T Open<T>(string url) where T : Page, ZenvaLix.Presentation.Web.Pages.ITabView, new()
        {
            SignedIn(url);
            var page = new T();
            page.InitializeTabView();
            return page;
        }

        /// <summary>Posts the screen's save: its validators run, then its Saving, Save and Saved events in turn.</summary>
        internal static void Saves<TEntity>(Page page, TEntity entity)
        {
            // Validators run first, but their outcome is not consulted here; the validator test
            // calls them directly.
            page.Validate();
            foreach (var name in new[] { "Saving", "Save", "Saved" })
            {
                // A field-like event keeps its delegate in a private field of the same name on its
                // declaring class, which is the screen base class of the test subclass. An event
                // with no subscribers is null and is skipped.
                var field = page.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                ((Delegate)field.GetValue(page))?.DynamicInvoke(page, new EntityCommandEventArgs<TEntity>(entity));
            }
        }

        /// <summary>
        /// Clicks a create dialog's button, the dialog on a page of the request as the host's create page shows it: the
        /// dialog is initialized (its presenter wired) and, where it binds its lists itself, loaded.
        /// </summary>
        private static void Click(UserControl dialog, bool load = true)
        {
            var page = new Page();
            // Page's private SetContext attaches the current HttpContext, so the dialog's page
            // sees the signed-in request.
            typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { HttpContext.Current });
            page.Controls.Add(dialog);
            // OnInit is invoked through Control's method, yet the call still dispatches to the
            // dialog's own override.
            typeof(Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { EventArgs.Empty });
            if (load)
                dialog.GetType().BaseType.GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
            // Validators run before the click, as they would on a postback.
            page.Validate();
            // CreateButton_Clicked is private to the dialog class, so it is looked up on the base
            // type of the test subclass.
            dialog.GetType().BaseType.GetMethod("CreateButton_Clicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
        }

        private class CreateStore : CreateProductCatalogGroup
        {
            public CreateStore(string name)
            {
                NameTextBox = new TextBox { Text = name };
                // The definition list starts empty, with DefinitionId as its value field, and
                // Click's Page_Load is left to bind it. The store tests then find the default
                // store definition chosen.
                DefinitionDropDown = new DropDownList { DataValueField = "DefinitionId" };
            }
        }

        private class CreateCatalog : CreateProductCatalog
        {
            public CreateCatalog(string name)
            {
                NameTextBox = new TextBox { Text = name };
                DefinitionDropDown = new DropDownList { DataValueField = "DefinitionId" };
            }
        }

        private class CreateItem : CreateCategoryOrProduct
        {
            public CreateItem(string type, string name, int definitionId)
            {
                // Both lists hold one selected item each: the kind to create ("Category" or
                // "Product") and the definition id. This is why these dialogs are clicked without
                // Page_Load.
                CreateType = new RadioButtonList { Items = { new ListItem(type, type) { Selected = true } } };
                NameTextBox = new TextBox { Text = name };
                DefinitionDropDown = new DropDownList { Items = { new ListItem("", definitionId.ToString()) { Selected = true } } };
            }
        }

        /// <summary>A store with a currency and an e-mail profile to take, made on the stores node's create dialog.</summary>
        private static ProductCatalogGroup NewStore(string name)
        {
            new Request("/");
            // A currency, an e-mail profile and a price group are made only when none exists, so
            // the first test to run seeds them and later tests reuse them.
            if (!Currency.All().Any()) new Currency { ISOCode = "EUR" }.Save();
            if (!EmailProfile.All().Any()) new EmailProfile { Name = "Default" }.Save();
            if (!PriceGroup.All().Any()) new PriceGroup { Name = "EUR", Currency = Currency.All().First(), VATRate = 0.25m }.Save();
            SignedIn("/umbraco/create.aspx?nodeType=Catalog_Root&nodeId=catalog");
            Click(new CreateStore(name));
            return ProductCatalogGroup.SingleOrDefault(x => x.Name == name);
        }

        private static ProductCatalog NewCatalog(ProductCatalogGroup store, string name)
        {
            // On the create page, a store's node id is productCatalogGroup_ followed by the
            // store's id.
            SignedIn("/umbraco/create.aspx?nodeType=product_catalog_group&nodeId=productCatalogGroup_" + store.ProductCatalogGroupId);
            Click(new CreateCatalog(name));
            return ProductCatalog.SingleOrDefault(x => x.Name == name);
        }

        private static void NewItem(string nodeId, string type, string name, int definitionId)
        {
            SignedIn("/umbraco/create.aspx?nodeType=category&nodeId=" + nodeId);
            Click(new CreateItem(type, name, definitionId), false);
        }

        [Fact]
        public void The_tree_s_catalog_nodes_open_the_screen_of_the_store_catalog_or_category_they_stand_for()
        {
            var store = NewStore("Tree store");
            var catalog = NewCatalog(store, "Tree catalog");
            SignedIn("/umbraco/tree.aspx?treeType=zenvaLix");
            var tree = new LoadZenvalixTree("zenvaLix");
            var script = new StringBuilder();
            // RenderJS writes the tree's script, whose open functions hold the screen addresses
            // checked below.
            tree.RenderJS(ref script);
            var markup = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "umbraco/zenvalix"), "*.aspx", SearchOption.AllDirectories);

            foreach (var open in new[] { "openProductCatalogGroup", "openProductCatalog", "openCategory", "openProductCatalogSearch", "openStoresStartPage" })
            {
                // The regex takes, from each open function, the href up to its first quote or
                // question mark, which leaves the page path without its query.
                var url = Regex.Match(script.ToString(), "function " + open + @"\(.*?href = '([^'?]+)", RegexOptions.Singleline).Groups[1].Value;
                // The markup file is matched by the part of the path after /umbraco/zenvalix,
                // ignoring case. Its Inherits attribute names the code-behind class, which must
                // exist in the screens' assembly and be a Page.
                var file = markup.First(x => x.EndsWith(url.Substring("/umbraco/zenvalix".Length), StringComparison.OrdinalIgnoreCase));
                var page = Regex.Match(File.ReadAllText(file), "Inherits=\"([^\"]+)\"").Groups[1].Value;
                Assert.True(typeof(Page).IsAssignableFrom(typeof(EditProduct).Assembly.GetType(page, true)), page);
            }

            var opened = Open<umbraco_zenvalix_catalog_editproductcatalog_aspx>("/umbraco/zenvalix/catalog/editproductcatalog.aspx?id=" + catalog.ProductCatalogId);
            Assert.Equal("Tree catalog", opened.Catalog.Name);
            // The catalog screen's tabs are Common, one named after the single culture, and
            // Access.
            Assert.Equal(new[] { "Common", "English (United States)", "Access" }, ((SectionGroup)opened.InitializeTabView()).Sections.Select(x => x.Name));
        }

        [Fact]
        public void A_store_is_made_on_its_create_dialog_edited_on_its_screen_and_deleted_from_the_tree()
        {
            var store = NewStore("Screen store");
            // A store made on the dialog gets the default store definition.
            Assert.Equal("Default Product Catalog Group Definition", store.Definition.Name);

            var page = Open<umbraco_zenvalix_catalog_editproductcataloggroup_aspx>("/umbraco/zenvalix/catalog/editproductcataloggroup.aspx?id=" + store.ProductCatalogGroupId);
            page.ProductCatalogGroup.Description = "Edited on its screen";
            page.ProductCatalogGroup.ProductReviewsRequireApproval = true;
            Saves(page, page.ProductCatalogGroup);

            new Request("/");
            var saved = ProductCatalogGroup.Get(store.ProductCatalogGroupId);
            Assert.Equal("Edited on its screen", saved.Description);
            Assert.True(saved.ProductReviewsRequireApproval);

            // Tree tasks address a node by a prefixed alias and return true on success. The store
            // stays in the database, flagged Deleted, so Get still finds it.
            Assert.True(new ProductCatalogGroupTask { Alias = "productCatalogGroup_" + store.ProductCatalogGroupId }.Delete());
            new Request("/");
            Assert.True(ProductCatalogGroup.Get(store.ProductCatalogGroupId).Deleted);
        }

        [Fact]
        public void A_catalog_is_made_under_its_store_edited_with_its_description_and_access_and_deleted_from_the_tree()
        {
            var catalog = NewCatalog(NewStore("Catalog store"), "Screen catalog");
            Assert.Equal("Default Product Catalog Definition", catalog.Definition.Name);

            var page = Open<umbraco_zenvalix_catalog_editproductcatalog_aspx>("/umbraco/zenvalix/catalog/editproductcatalog.aspx?id=" + catalog.ProductCatalogId);
            // Descriptions are kept per culture; the en-US display name is the one saved and read
            // back.
            page.Catalog.GetDescription("en-US").DisplayName = "Screen catalog (en)";
            page.Catalog.LimitedAccess = true;
            page.Catalog.ShowPricesIncludingVAT = true;
            Saves(page, page.Catalog);

            new Request("/");
            var saved = ProductCatalog.Get(catalog.ProductCatalogId);
            Assert.Equal("Screen catalog (en)", saved.GetDescription("en-US").DisplayName);
            Assert.True(saved.LimitedAccess && saved.ShowPricesIncludingVAT);

            // A catalog node's alias is productCatalog_ followed by the catalog's id.
            Assert.True(new ProductCatalogTask { Alias = "productCatalog_" + catalog.ProductCatalogId }.Delete());
            new Request("/");
            Assert.True(ProductCatalog.Get(catalog.ProductCatalogId).Deleted);
        }

        [Fact]
        public void A_category_is_made_in_its_catalog_edited_with_its_products_sorted_and_deleted_from_the_tree()
        {
            var catalog = NewCatalog(NewStore("Category store"), "Category catalog");
            var definition = Definition.SingleOrDefault(x => x.Name == "Default Category Definition").DefinitionId;
            // Categories are created from the catalog's node. The product is then created from the
            // category's node, with a definition made for it.
            SignedIn("/umbraco/create.aspx?nodeType=product_catalog&nodeId=productCatalog_" + catalog.ProductCatalogId);
            Click(new CreateItem("Category", "Screen category", definition), false);
            Click(new CreateItem("Category", "Second category", definition), false);
            new Request("/");
            var category = Category.SingleOrDefault(x => x.Name == "Screen category");
            Assert.Equal(catalog, category.ProductCatalog);
            var products = new ProductDefinition { Name = "Category products" };
            products.Save();
            NewItem("Category_" + category.CategoryId, "Product", "CAT-SKU-1", products.ProductDefinitionId);

            var page = Open<umbraco_zenvalix_catalog_editcategory_aspx>("/umbraco/zenvalix/catalog/editcategory.aspx?id=" + category.CategoryId);
            page.Category.GetDescription("en-US").DisplayName = "Screen category (en)";
            page.Category.ImageMediaId = "image-1";
            page.Category.DisplayOnSite = false;
            Saves(page, page.Category);

            new Request("/");
            var saved = Category.Get(category.CategoryId);
            Assert.Equal("Screen category (en)", saved.GetDescription("en-US").DisplayName);
            Assert.Equal("image-1", saved.ImageMediaId);
            Assert.False(saved.DisplayOnSite);
            // The product created under the category shows up as the category's only product
            // relation.
            Assert.Equal("CAT-SKU-1", saved.CategoryProductRelations.Single().Product.Sku);

            // Root categories come back in creation order. The Sorted entries give the first
            // category 1 − 0 = 1 and the second 1 − 1 = 0, so saving the updated categories swaps
            // their order.
            var categories = ProductCatalog.Get(catalog.ProductCatalogId).GetRootCategories().ToList();
            Assert.Equal(new[] { "Screen category", "Second category" }, categories.Select(x => x.Name));
            categories.UpdateSortOrder(categories.Select((x, i) => (ISortable)new Sorted { Id = x.CategoryId, SortOrder = 1 - i }).ToList()).ForEach(x => x.Save());
            new Request("/");
            Assert.Equal(new[] { "Second category", "Screen category" }, ProductCatalog.Get(catalog.ProductCatalogId).GetRootCategories().OrderBy(x => x.SortOrder).Select(x => x.Name));

            // A category node's alias is Category_ followed by its id, the same form the create
            // page uses.
            Assert.True(new CategoryTask { Alias = "Category_" + category.CategoryId }.Delete());
            new Request("/");
            Assert.True(Category.Get(category.CategoryId).Deleted);
        }

        [Fact]
        public void A_product_is_made_in_its_category_edited_with_its_prices_variants_relations_and_inventory_found_reviewed_and_deleted()
        {
            var catalog = NewCatalog(NewStore("Product store"), "Product catalog");
            var definition = new ProductDefinition { Name = "Product screen" };
            definition.Save();
            // A Number field named InventoryOnHand, shown in the editor, lets the screen save the
            // product's inventory value.
            new ProductDefinitionField { Name = "InventoryOnHand", ProductDefinition = definition, RenderInEditor = true, DataType = DataType.SingleOrDefault(x => x.DefinitionName == "Number") }.Save();
            SignedIn("/umbraco/create.aspx?nodeType=product_catalog&nodeId=productCatalog_" + catalog.ProductCatalogId);
            Click(new CreateItem("Category", "Product category", Definition.SingleOrDefault(x => x.Name == "Default Category Definition").DefinitionId), false);
            var category = Category.SingleOrDefault(x => x.Name == "Product category");
            NewItem("Category_" + category.CategoryId, "Product", "SCREEN-1", definition.ProductDefinitionId);
            NewItem("Category_" + category.CategoryId, "Product", "SCREEN-2", definition.ProductDefinitionId);
            var otherId = Product.SingleOrDefault(x => x.Sku == "SCREEN-2").ProductId;

            // The product screen is opened with the product's id and the id of its parent
            // category.
            var page = Open<umbraco_zenvalix_catalog_editproduct_aspx>(string.Format("/umbraco/zenvalix/catalog/editproduct.aspx?id={0}&parentcategoryid={1}", Product.SingleOrDefault(x => x.Sku == "SCREEN-1").ProductId, category.CategoryId));
            var product = page.Product;
            var other = Product.Get(otherId);
            // The catalog is loaded again within the screen's request before its price group is
            // used for the new price.
            catalog = ProductCatalog.Get(catalog.ProductCatalogId);
            product.GetDescription("en-US").ShortDescription = "Made on its screen";
            product["InventoryOnHand"].Value = "17";
            product.ProductPrices.Add(new ProductPrice { Product = product, MinimumQuantity = 1, Price = new Price { PriceGroup = catalog.PriceGroup, Amount = 49m } });
            // The variant shares the product's SKU and differs only by VariantSku S.
            product.AddVariant(new Product { VariantSku = "S", Sku = product.Sku, Name = "Small", ProductDefinition = product.ProductDefinition });
            var relationType = new ProductRelationType { Name = "Screen relation" };
            relationType.Save();
            product.AddRelatedProduct(new ProductRelation { Product = product, RelatedProduct = other, ProductRelationType = relationType });
            Saves(page, product);

            new Request("/");
            // Requiring ParentProduct == null picks the product itself rather than its variant,
            // which has the same SKU.
            var saved = Product.SingleOrDefault(x => x.Sku == "SCREEN-1" && x.ParentProduct == null);
            Assert.Equal("Made on its screen", saved.GetDescription("en-US").ShortDescription);
            Assert.Equal("17", saved["InventoryOnHand"].GetValue());
            Assert.Equal(49m, saved.ProductPrices.Single().Price.Amount);
            Assert.Equal("S", saved.Variants.Single().VariantSku);
            Assert.Equal(otherId, saved.ProductRelations.Single().RelatedProduct.ProductId);
            catalog = ProductCatalog.Get(catalog.ProductCatalogId);
            // The search by SKU, catalog, store and culture goes through the repository. Distinct
            // folds any repeated rows, so every row found must be SCREEN-1.
            var found = ObjectFactory.Instance.Resolve<IRepository<ProductSearchSummary>>().Select(new ProductSearchSummaryQuery
            {
                Sku = "SCREEN-1", ProductCatalogs = new[] { catalog }, ProductCatalogGroups = new[] { catalog.ProductCatalogGroup }, CultureCode = "en-US"
            }).ToList();
            Assert.Equal(new[] { "SCREEN-1" }, found.Select(x => x.Sku).Distinct());

            var review = new ProductReview { Product = saved, ProductCatalogGroup = catalog.ProductCatalogGroup, Ip = "127.0.0.1", ReviewHeadline = "Good", ProductReviewStatus = ProductReviewStatus.Get((int)ProductReviewStatusCode.New) };
            review.Save();
            // The review is approved through its handler with a posted, authenticated request.
            new ProductReviewHandler().ProcessRequest(new Posted(string.Format("/umbraco/zenvalix/catalog/ProductReviewHandler.ashx?id={0}&action=Approved", review.ProductReviewId)).Context);
            new Request("/");
            Assert.Equal((int)ProductReviewStatusCode.Approved, ProductReview.Get(review.ProductReviewId).ProductReviewStatus.ProductReviewStatusId);

            page = Open<umbraco_zenvalix_catalog_editproduct_aspx>(string.Format("/umbraco/zenvalix/catalog/editproduct.aspx?id={0}&parentcategoryid={1}", otherId, category.CategoryId));
            ((Delegate)typeof(EditProduct).GetField("Delete", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).DynamicInvoke(page, new EntityCommandEventArgs<Product>(page.Product));
            new Request("/");
            Assert.Null(Product.SingleOrDefault(x => x.Sku == "SCREEN-2"));
        }

        [Fact]
        public void A_store_made_on_its_screen_under_the_name_of_a_deleted_store_brings_that_store_back_with_the_values_entered()
        {
            var store = NewStore("Revived store");
            Assert.True(new ProductCatalogGroupTask { Alias = "productCatalogGroup_" + store.ProductCatalogGroupId }.Delete());

            var page = Open<umbraco_zenvalix_catalog_editproductcataloggroup_aspx>("/umbraco/zenvalix/catalog/editproductcataloggroup.aspx");
            // SetContext is called again so the page's save runs against the current request's
            // context.
            typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { HttpContext.Current });
            page.ProductCatalogGroup.Name = "Revived store";
            page.ProductCatalogGroup.Description = "Entered on its screen";
            Saves(page, page.ProductCatalogGroup);

            new Request("/");
            // Saving under the deleted store's name brings back the same record: the old id is
            // live again and holds the new description.
            var saved = ProductCatalogGroup.Get(store.ProductCatalogGroupId);
            Assert.False(saved.Deleted);
            Assert.Equal("Entered on its screen", saved.Description);
        }

        [Fact]
        public void A_store_screen_refuses_an_empty_name_or_one_a_live_store_has_and_a_category_one_its_catalog_has()
        {
            NewStore("Named store");
            var store = NewStore("Renamed store");
            var page = Open<umbraco_zenvalix_catalog_editproductcataloggroup_aspx>("/umbraco/zenvalix/catalog/editproductcataloggroup.aspx?id=" + store.ProductCatalogGroupId);
            // The store screen's tab view holds exactly one CustomValidator, the name check.
            var name = page.InitializeTabView().Controls.OfType<CustomValidator>().Single();
            // An empty name and the name of another live store are both refused; the store's own
            // name passes.
            foreach (var refused in new[] { "", "Named store" })
            {
                page.ProductCatalogGroup.Name = refused;
                name.Validate();
                Assert.False(name.IsValid, refused);
            }
            page.ProductCatalogGroup.Name = "Renamed store";
            name.Validate();
            Assert.True(name.IsValid);

            var catalog = NewCatalog(store, "Named catalog");
            SignedIn("/umbraco/create.aspx?nodeType=product_catalog&nodeId=productCatalog_" + catalog.ProductCatalogId);
            var categoryDefinition = Definition.SingleOrDefault(x => x.Name == "Default Category Definition").DefinitionId;
            Click(new CreateItem("Category", "Named boots", categoryDefinition), false);
            Click(new CreateItem("Category", "Named shoes", categoryDefinition), false);
            var category = Open<umbraco_zenvalix_catalog_editcategory_aspx>("/umbraco/zenvalix/catalog/editcategory.aspx?id=" + Category.SingleOrDefault(x => x.Name == "Named shoes").CategoryId);
            var categoryName = category.InitializeTabView().Controls.OfType<CustomValidator>().Single();
            // Renaming a category to the name of another category in the same catalog is refused.
            category.Category.Name = "Named boots";
            categoryName.Validate();
            Assert.False(categoryName.IsValid);
        }

        [Fact]
        public void A_screen_s_tabs_keep_their_names_from_request_to_request_so_a_posted_form_reaches_its_controls()
        {
            var store = NewStore("Posted store");
            var url = "/umbraco/zenvalix/catalog/editproductcataloggroup.aspx?id=" + store.ProductCatalogGroupId;
            // Each Open builds a new page in a new request. Comparing the sections' UniqueIDs
            // across two openings checks that the ids do not depend on anything that changes
            // between requests.
            var first = ((SectionGroup)Open<umbraco_zenvalix_catalog_editproductcataloggroup_aspx>(url).InitializeTabView()).Sections.Select(x => x.UniqueID);
            var second = ((SectionGroup)Open<umbraco_zenvalix_catalog_editproductcataloggroup_aspx>(url).InitializeTabView()).Sections.Select(x => x.UniqueID);
            Assert.Equal(first, second);
        }

        [Fact]
        public void The_property_editors_give_back_the_text_and_the_image_posted_in_them_and_the_multi_pickers_of_an_unset_value_open_empty()
        {
            new Request("/");
            var pickers = new[] { "ContentPickerMultiSelect", "ImagePickerMultiSelect" };
            // The two multi-picker data types are created with an empty validation expression
            // before the editors are requested.
            foreach (var picker in pickers)
                new DataType { TypeName = picker, DefinitionName = picker, ValidationExpression = "" }.Save();
            new Request("/");
            var factory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            // The factory builds its controls for a page, here a bare one.
            factory.Page = new Page();
            // A rich text field comes back as a TextBox, and GetValue returns its edited text
            // unchanged, markup included.
            var text = (TextBox)factory.GetControl(new ZenvaLix.EntitiesV2.Definitions.RichTextDataTypeDefinition(), "Long Description", "<p>Old</p>");
            text.Text = "<p>New</p>";
            Assert.Equal("<p>New</p>", factory.GetValue(text));
            // The media editor keeps its value in a HiddenField, its second child control, and
            // GetValue reads the image id back from it.
            var image = factory.GetControl(new ZenvaLix.EntitiesV2.Definitions.MediaDataTypeDefinition(), "ThumbnailImage", "");
            ((HiddenField)image.Controls[1]).Value = "image-7";
            Assert.Equal("image-7", factory.GetValue(image));
            foreach (var picker in pickers)
                Assert.Equal("", ((HiddenField)factory.GetControl(new ZenvaLix.EntitiesV2.Definitions.DataTypeDefinition(picker), picker, null).Controls[1]).Value);
        }

        /// <summary>The signed-in administrator's form posted to the url, as the review list's buttons post it.</summary>
        private class Posted : Request
        {
            public Posted(string url) : base(url)
            {
                // The cookie carries an encrypted forms-authentication ticket for admin, valid for
                // an hour. UmbracoModule's private Authenticate then applies it to the context.
                Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(new FormsAuthenticationTicket(1, "admin", DateTime.Now, DateTime.Now.AddHours(1), false, ""))));
                typeof(UmbracoModule).GetMethod("Authenticate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Context });
            }

            /// <summary>
            /// Reporting the verb as POST is what sets this request apart from SignedIn's, whose
            /// visits to the same handlers leave the review unchanged.
            /// </summary>
            public override string GetHttpVerbName() => "POST";
        }

        [Fact]
        public void A_review_and_its_comment_are_approved_by_the_review_list_s_posted_buttons_and_not_by_a_link_to_them()
        {
            var shop = BasketTests.NewShop("Moderated");
            var review = new ProductReview { Product = shop.Product, ProductCatalogGroup = shop.Store, Ip = "127.0.0.1", ReviewHeadline = "Good", ProductReviewStatus = ProductReviewStatus.Get((int)ProductReviewStatusCode.New) };
            review.Save();
            // The comment starts with the review's status, New.
            var comment = new ProductReviewComment { ProductReview = review, Ip = "127.0.0.1", Comment = "Agreed", ProductReviewStatus = review.ProductReviewStatus };
            comment.Save();
            var reviewUrl = "/umbraco/zenvalix/catalog/ProductReviewHandler.ashx?action=Approved&id=" + review.ProductReviewId;
            var commentUrl = "/umbraco/zenvalix/catalog/ProductReviewCommentHandler.ashx?action=Approved&id=" + comment.ProductReviewCommentId;
            // Visiting the approve addresses in a signed-in request, as a followed link would,
            // leaves both the review and the comment at New.
            SignedIn(reviewUrl);
            new ProductReviewHandler().ProcessRequest(HttpContext.Current);
            SignedIn(commentUrl);
            new ProductReviewCommentHandler().ProcessRequest(HttpContext.Current);
            new Request("/");
            Assert.Equal((int)ProductReviewStatusCode.New, ProductReview.Get(review.ProductReviewId).ProductReviewStatus.ProductReviewStatusId);
            Assert.Equal((int)ProductReviewStatusCode.New, ProductReviewComment.Get(comment.ProductReviewCommentId).ProductReviewStatus.ProductReviewStatusId);

            // The same addresses, posted by the administrator, approve both.
            new ProductReviewHandler().ProcessRequest(new Posted(reviewUrl).Context);
            new ProductReviewCommentHandler().ProcessRequest(new Posted(commentUrl).Context);
            new Request("/");
            Assert.Equal((int)ProductReviewStatusCode.Approved, ProductReview.Get(review.ProductReviewId).ProductReviewStatus.ProductReviewStatusId);
            Assert.Equal((int)ProductReviewStatusCode.Approved, ProductReviewComment.Get(comment.ProductReviewCommentId).ProductReviewStatus.ProductReviewStatusId);
        }

        private class Reviews : ProductReviewList
        {
            /// <summary>
            /// Exposes the list's protected SetImageClass to the test.
            /// </summary>
            public string Class(string status, string action) => SetImageClass(status, action);
        }

        [Fact]
        public void A_review_reported_as_abuse_can_be_approved_or_unapproved_from_the_review_list()
        {
            var reviews = new Reviews();
            // For a review reported as abuse, Approve gets the class approved and Unapprove gets
            // unapproved.
            Assert.Equal("approved", reviews.Class(ProductReviewStatusCode.ReportedAsAbuse.ToString(), "Approve"));
            Assert.Equal("unapproved", reviews.Class(ProductReviewStatusCode.ReportedAsAbuse.ToString(), "Unapprove"));
            // For a review that is already approved, Approve gets no class.
            Assert.Equal("", reviews.Class(ProductReviewStatusCode.Approved.ToString(), "Approve"));
        }

        /// <summary>
        /// Only Id and SortOrder are set by the sorting test.
        /// </summary>
        private class Sorted : ISortable
        {
            public int Id { get; set; }
            public int SortOrder { get; set; }
            public string Name { get; set; }
            public Guid Guid { get; set; }
        }
    }
}
