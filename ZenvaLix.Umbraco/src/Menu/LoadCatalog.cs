/*
 * Builds the back-office catalog tree one level per request. The root level lists the product
 * catalog groups returned by the security service, followed by a search node. A group lists its
 * non-deleted catalogs that pass the role filter, ordered by SortOrder, followed by a search node.
 * A catalog lists its root categories, and a category lists its child categories. Every node's key
 * has the form "Type_Id" and becomes its Source URL; GetCatalogTypeForNode and GetIdFromString
 * decode that key into CurrentItem and CurrentId on the next request. RenderJS emits the
 * client-side functions named in each node's Action string. Context menu entries on groups,
 * catalogs and the root depend on ISecurityService checks.
 */
using System;
using System.Text;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;
using umbraco.BusinessLogic.Actions;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.EntitiesV2;
using umbraco.interfaces;
using ZenvaLix.Umbraco.Menu.Extensions;
using ZenvaLix.Umbraco.Menu.Actions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Umbraco.UI;
using Category = ZenvaLix.EntitiesV2.Category;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Umbraco.Menu
{
    public class LoadCatalog : UmbracoTree
    {
        /// <summary>
        /// Queried in RenderProductCatalogs to decide whether a catalog node shows children.
        /// </summary>
        private readonly IRepository<Category> _categoryRepository;
        private readonly IRepository<Product> _productRepository;
        /// <summary>
        /// Source of the category rows for both category levels; each row carries its own
        /// HasChildren flag.
        /// </summary>
        private readonly IRepository<CategoryTreeView> _categoryTreeViewRepository;

        public ILoggingService LoggingService { get; set; }
        /// <summary>
        /// Root returns -1 without parsing, because the root key has no id part. Any other key is
        /// parsed, e.g. "Category_12" gives 12.
        /// </summary>
        protected int CurrentId
        {
            get
            {
                if (CurrentItem == "Root")
                    return -1;

                return GetIdFromString(NodeKey);
            }
        }

        /// <summary>
        /// Derived from NodeKey on each read; it drives the switch in Render.
        /// </summary>
        protected string CurrentItem
        {
            get
            {
                return GetCatalogTypeForNode(NodeKey);
            }
        }

        public LoadCatalog(string application, IRepository<Category> categoryRepository, ILoggingService loggingService, IRepository<Product> productRepository, IRepository<CategoryTreeView> categoryTreeViewRepository)
            : base(application)
        {
            LoggingService = loggingService;
            _categoryRepository = categoryRepository;
            _productRepository = productRepository;
            _categoryTreeViewRepository = categoryTreeViewRepository;
        }

        /// <summary>
        /// Resolves every dependency from the ObjectFactory container.
        /// </summary>
        public LoadCatalog(string application)
            : this(application, ObjectFactory.Instance.Resolve<IRepository<Category>>(), ObjectFactory.Instance.Resolve<ILoggingService>(), ObjectFactory.Instance.Resolve<IRepository<Product>>(), ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>())
        {
        }

        /// <summary>
        /// The order of the prefix checks matters. "ProductCatalogGroup" must be tested before
        /// "ProductCatalog", and "ProductCatalog" before "Product". Otherwise
        /// "ProductCatalogGroup_3" would be classified as ProductCatalog, or "ProductCatalog_7" as
        /// Product. Any key with an unrecognised prefix falls through to Root.
        /// </summary>
        public static string GetCatalogTypeForNode(string nodeKey)
        {
            if (string.IsNullOrEmpty(nodeKey))
            {
                return "Root";
            }

            if (nodeKey.StartsWith("ProductCatalogGroup"))
            {
                return "ProductCatalogGroup";
            }

            if (nodeKey.StartsWith("ProductCatalog"))
            {
                return "ProductCatalog";
            }

            if (nodeKey.StartsWith("Category"))
            {
                return "Category";
            }

            if (nodeKey.StartsWith("Product"))
            {
                return "Product";
            }

            return "Root";

        }


        /// <summary>
        /// Builds keys such as ("Category", 12) giving "Category_12". GetIdFromString relies on
        /// exactly one separator character between type and id.
        /// </summary>
        private string GetNodeIdentifier(string type, int entityId)
        {
            return string.Format("{0}_{1}", type, entityId);
        }

        /// <summary>
        /// Skips the type prefix plus one separator character, then parses the rest. Example:
        /// "ProductCatalog_7" has type "ProductCatalog" (14 characters), so the substring starting
        /// at 15 is "7", which gives 7. A non-numeric remainder throws FormatException. A root key
        /// has no id to read, which is why CurrentId handles Root before calling this.
        /// </summary>
        public static int GetIdFromString(string nodeKey)
        {
            var itemType = GetCatalogTypeForNode(nodeKey);
            var identifier = nodeKey.Substring(itemType.ToString().Length + 1);

            return int.Parse(identifier);
        }

        /// <summary>
        /// The function names must match the Action strings the render methods build, e.g.
        /// openCategory(12) for the node of category 12. Each function takes the id that appears in
        /// that call.
        /// </summary>
        public override void RenderJS(ref StringBuilder javascript)
        {
            // method for opening the view to edit a catalog group
            JavaScriptMethod openProductCatalogGroup = new JavaScriptMethod("openProductCatalogGroup", new string[] { "id" });
            openProductCatalogGroup.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcataloggroup.aspx"));
            javascript.Append(openProductCatalogGroup.GetScript());

            // method for opening the view to edit a catalog
            JavaScriptMethod openProductCatalog = new JavaScriptMethod("openProductCatalog", new string[] { "id" });
            openProductCatalog.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcatalog.aspx"));
            javascript.Append(openProductCatalog.GetScript());

            // method for opening the edit category view
            JavaScriptMethod openCategory = new JavaScriptMethod("openCategory", new string[] { "id" });
            openCategory.AppendToBody(this.GetFrameUrlWithId("/catalog/editcategory.aspx"));
            javascript.Append(openCategory.GetScript());

            // Called with -1 from the root-level search node and with the group id from the search
            // node at group level.
            JavaScriptMethod openProductCatalogSearch = new JavaScriptMethod("openProductCatalogSearch", new string[] { "id" });
            openProductCatalogSearch.AppendToBody(this.GetFrameUrlWithId("/catalog/searchproduct.aspx"));
            javascript.Append(openProductCatalogSearch.GetScript());

            // Make the title always custom. making sure the 'zenvaLix' text does not translate to a different
            // language if the user happens to set its language to english
            var setAppTitleScript = new JavaScriptMethod("setAppTitle");
            // The 500 ms delay lets the page title settle before 'undefined' in it is replaced.
            setAppTitleScript.AppendToBody("window.setTimeout(function() { window.document.title = window.document.title.replace('undefined', 'zenvaLix'); }, 500);");
            setAppTitleScript.AppendToBody("$('#treeWindowLabel').html('zenvaLix');");
            
            javascript.Append(setAppTitleScript.GetScript());
            // Runs once when the script loads and again whenever an element with class zenvaLix is
            // clicked.
            javascript.Append("setAppTitle();");
            javascript.Append("jQuery('.zenvaLix').click(function() { setAppTitle(); });");

            // Called by the root node's Action set in CreateRootNode.
            JavaScriptMethod openStoresStartPage = new JavaScriptMethod("openStoresStartPage");
            string url = this.GetFrameUrl("/Catalog/StoresStartPage.aspx");
            openStoresStartPage.AppendToBody(url);
            javascript.Append(openStoresStartPage.GetScript());

            JavaScriptMethod openStartPage = new JavaScriptMethod("openStartPage");
            string url2 = this.GetFrameUrl("/LandingPages/StartPage.aspx");
            openStartPage.AppendToBody(url2);
            javascript.Append(openStartPage.GetScript());
        }

        public override void Render(ref XmlTree tree)
        {
            try
            {
                // A "Product" key and any other unmatched type add no nodes.
                switch (CurrentItem)
                {
                    case "Root":
                        RenderProductCatalogGroups(ref tree);
                        break;

                    case "ProductCatalogGroup":
                        RenderProductCatalogs(ref tree);
                        break;

                    case "ProductCatalog":
                        RenderRootCategories(ref tree);
                        break;

                    case "Category":
                        RenderChildCategories(ref tree);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Nodes already added before the failure
                // stay in the tree, and the request still returns normally.
                LoggingService.Log<LoadCatalog>(ex);
            }
        }

        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            // Resolved from the container on each call rather than injected through the
            // constructor.
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // set the default icon
            rootNode.Text = GetLocalizedText("menu_productcatalog_root");
            rootNode.Icon = this.GetIconUrl("box.png");
            rootNode.OpenIcon = this.GetIconUrl("box.png");
            rootNode.NodeType = "Catalog_Root";
            rootNode.NodeID = "ProductCatalog";
            // The menu is rebuilt from empty: New appears only when the user may create catalog
            // groups, and Refresh is always added.
            rootNode.Menu.Clear();
            rootNode.Action = string.Format("javascript:openStoresStartPage();");
            if(securityService.CanCreateProductCatalogGroup())
                rootNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionNew.Instance);
            rootNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionRefresh.Instance);

        }

        protected virtual void RenderProductCatalogGroups(ref XmlTree tree)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // The groups shown are exactly what the security service returns for the current user;
            // no further filtering happens here.
            var userProductCatalogGroups = securityService.GetProductCatalogGroups();

            // add all product catalog groups to the level
            foreach (ProductCatalogGroup productCatalogGroup in userProductCatalogGroups)
            {
                // create the node and set the values
                XmlTreeNode treeNode = XmlTreeNode.Create(this);
                treeNode.NodeID = GetNodeIdentifier("ProductCatalogGroup", productCatalogGroup.ProductCatalogGroupId);
                treeNode.Text = productCatalogGroup.Name;
                treeNode.Action = string.Format("javascript:openProductCatalogGroup({0});", productCatalogGroup.ProductCatalogGroupId);
                treeNode.Icon = this.GetIconUrl(Constants.UI.Icons.ProductCatalogGroup);
                treeNode.OpenIcon = this.GetIconUrl(Constants.UI.Icons.ProductCatalogGroup);
                treeNode.NodeType = "product_catalog_group";
                treeNode.Menu.Clear();
                if (securityService.CanCreateProductCatalog(productCatalogGroup))
                    treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionNew.Instance);
                if (securityService.CanDeleteProductCatalogGroup())
                    treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionDelete.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance);
                treeNode.Menu.Add(ProductCatalogSortAction.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionRefresh.Instance);
                treeNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier("ProductCatalogGroup", productCatalogGroup.ProductCatalogGroupId));
                // The group shows an expand arrow when it has any catalogs at all; the
                // deleted-catalog filter is only applied when the group is actually expanded.
                treeNode.HasChildren = productCatalogGroup.ProductCatalogs.Count() > 0;

                tree.Add(treeNode);
            }

            // Appended after all groups, so search is always the last node at root level. It uses
            // -1 in place of a group id.
            var rootSearchNode = XmlTreeNode.Create(this);
            rootSearchNode.NodeID = GetNodeIdentifier("Search", -1);
            rootSearchNode.Text = GetLocalizedText("menu_order_search");
            rootSearchNode.Action = string.Format("javascript:openProductCatalogSearch({0});", -1);
            rootSearchNode.Icon = "settingsScript.gif";
            rootSearchNode.OpenIcon = "settingsScript.gif";
            rootSearchNode.NodeType = "order_search";
            rootSearchNode.Menu = new List<IAction>();
            tree.Add(rootSearchNode);
        }

        protected virtual void RenderProductCatalogs(ref XmlTree tree)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // Single throws if no group, or more than one group, has the id decoded from the key,
            // which the catch in Render then logs.
            var parentProductCatalogGroup = ProductCatalogGroup.All().Single(g => g.ProductCatalogGroupId == CurrentId);
            var productCatalogList = parentProductCatalogGroup.ProductCatalogs.Where(catalog => !catalog.Deleted).ToList();
            // Deleted catalogs are removed first, then the security service filters the rest
            // through ProductCatalogRole, and the loop orders what remains by SortOrder.
            var searchableProductCatalogList = securityService.Filter<ProductCatalogRole, ProductCatalog>(productCatalogList);
            // get all the product catalogs
            foreach (var catalog in searchableProductCatalogList.OrderBy(x => x.SortOrder))
            {

                XmlTreeNode treeNode = XmlTreeNode.Create(this);
                treeNode.NodeID = GetNodeIdentifier("ProductCatalog", catalog.ProductCatalogId);
                treeNode.Text = catalog.Name;
                treeNode.Action = String.Format("javascript:openProductCatalog({0})", catalog.ProductCatalogId);
                treeNode.Icon = this.GetIconUrl(Constants.UI.Icons.ProductCatalog);
                treeNode.OpenIcon = this.GetIconUrl(Constants.UI.Icons.ProductCatalog);
                treeNode.NodeType = "product_catalog";
                treeNode.Menu = new List<IAction>();
                // New is always offered on a catalog, while Delete depends on the user's rights on
                // that catalog's group.
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionNew.Instance);
                if (securityService.CanDeleteProductCatalog(catalog.ProductCatalogGroup))
                    treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionDelete.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance);
                treeNode.Menu.Add(CategorySortAction.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance);
                treeNode.Menu.Add(umbraco.BusinessLogic.Actions.ActionRefresh.Instance);
                treeNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier("ProductCatalog", catalog.ProductCatalogId));
                // Runs one repository query per catalog to check whether any category belongs to
                // it.
                treeNode.HasChildren = _categoryRepository.Select(x => x.ProductCatalog == catalog).Any();

                tree.Add(treeNode);
            }

            var rootSearchNode = XmlTreeNode.Create(this);
            // This search node is scoped to the group being expanded, so CurrentId (the group id)
            // is passed both in its key and in its Action.
            rootSearchNode.NodeID = GetNodeIdentifier(Constants.UI.Identifiers.ProductCatalogSearch, CurrentId);
            rootSearchNode.Text = GetLocalizedText(Constants.UI.Resources.ProductCatalogSearch);
            rootSearchNode.Action = string.Format("javascript:openProductCatalogSearch({0});", CurrentId);
            rootSearchNode.Icon = this.GetIconUrl(Constants.UI.Icons.ProductCatalogSearch);
            rootSearchNode.OpenIcon = this.GetIconUrl(Constants.UI.Icons.ProductCatalogSearch);
            rootSearchNode.NodeType = "order_search";
            rootSearchNode.Menu = new List<IAction>();

            tree.Add(rootSearchNode);

        }

        /// <summary>
        /// CurrentId here is a product catalog id. The same query type is used in
        /// RenderChildCategories with true and a category id; there is no ordering step, so nodes
        /// appear in the order the query returns them.
        /// </summary>
        protected virtual void RenderRootCategories(ref XmlTree tree)
        {
            // get the root category

            var categories = _categoryTreeViewRepository.Select(new CategoryTreeViewQuery(CurrentId, false)).ToList();
            
            foreach (var category in categories)
            {
                // Map to nodes
                AddCategoryNode(category, tree);
            }
        }

        protected virtual void RenderChildCategories(ref XmlTree tree)
        {

            // CurrentId here is the id of the category being expanded.
            var categories = _categoryTreeViewRepository.Select(new CategoryTreeViewQuery(CurrentId, true)).ToList();

            foreach (var category in categories)
            {
                 // Map to nodes
                    AddCategoryNode(category, tree);
                }

                
        }

        /// <summary>
        /// Category nodes get a fixed menu with no ISecurityService checks. HasChildren is taken
        /// from the view row, so no extra query runs per category. The Source key "Category_Id"
        /// routes expansion back to RenderChildCategories.
        /// </summary>
        protected virtual void AddCategoryNode(CategoryTreeView category, XmlTree tree)
        {
            XmlTreeNode categoryNode = XmlTreeNode.Create(this);

            // Set basic setting
            categoryNode.NodeID = GetNodeIdentifier("Category", category.CategoryId);
            categoryNode.Text = category.Name;
            categoryNode.Action = String.Format("javascript:openCategory({0})", category.CategoryId);
            categoryNode.Icon = this.GetIconUrl(Constants.UI.Icons.Category);
            categoryNode.OpenIcon = this.GetIconUrl(Constants.UI.Icons.Category);
            categoryNode.NodeType = "category";
            categoryNode.Menu = new List<IAction>()
                                    {
                                        umbraco.BusinessLogic.Actions.ActionNew.Instance, 
                                        umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance,
                                        umbraco.BusinessLogic.Actions.ActionDelete.Instance, 
                                        umbraco.BusinessLogic.Actions.ContextMenuSeperator.Instance,
                                        CategorySortAction.Instance, 
                                        ProductSortAction.Instance, 
                                        ContextMenuSeperator.Instance, 
                                        ActionRefresh.Instance
                                    };
            categoryNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier("Category", category.CategoryId));
            categoryNode.HasChildren = category.HasChildren;

            tree.Add(categoryNode);
        }
    }
}
