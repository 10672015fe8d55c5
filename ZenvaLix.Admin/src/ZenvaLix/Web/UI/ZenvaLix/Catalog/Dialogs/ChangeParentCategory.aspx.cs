/*
 * Runs a dialog that moves the category named by the query-string id under a different parent,
 * which can be another category or a product catalog. On the first request it builds a tree of
 * catalog groups, their catalogs and their categories. The current category cannot be picked, and
 * its own subtree is left out, so it cannot be moved beneath itself. On save it records the old
 * parent and then applies the new one. It pushes the resulting catalog down to every descendant
 * and runs the save pipelines. Last, it rebuilds the tree and registers script that refreshes the
 * affected parents in the outer tree and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Web.UI.Catalog.Dialogs;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    
    public partial class ChangeParentCategory : Page
    {
        /// <summary>
        /// Both pipelines are resolved by name once per page instance and are run in
        /// SaveAndPopulate.
        /// </summary>
        private IPipeline<Category> _saveCategoryPipeline = ObjectFactory.Instance.Resolve<IPipeline<Category>>("SaveCategory");
        private IPipeline<ProductCatalog> _saveCatalogPipeline = ObjectFactory.Instance.Resolve<IPipeline<ProductCatalog>>("SaveProductCatalog");

        /// <summary>
        /// CSS class written into the markup of nodes that cannot be chosen as the new parent.
        /// </summary>
        private const string NotSelectable = "notSelectable";

        /// <summary>
        /// Resolved afresh on every access; it escapes the catalog, group and category names before
        /// they go into node text as HTML.
        /// </summary>
        protected virtual ITextSanitizer TextSanitizer
        {
            get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
        }

        private Category _category;

        /// <summary>
        /// Loads the category from the query-string id on first access and reuses it for the rest
        /// of the request, so every method reads and changes the same object.
        /// </summary>
        private Category CurrentCategory
        {
            get
            {
                if (_category == null)
                {
                    _category = Category.Get(Common.Id);
                }
                return _category;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The tree is built only on the first request; on postback the selection made by the
            // user is read by SaveButton_Clicked.
            if (!IsPostBack)
            {
                CategorySelector.SelectedNodeStyle.BackColor = System.Drawing.Color.FromArgb(153, 222, 253);
                PopulateTree();
            }
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // With no node chosen, nothing is changed or saved.
            if (CategorySelector.SelectedNode == null)
            {
                return;
            }

            List<Dictionary<string, string>> objectsToUpdate = new List<Dictionary<string, string>>();
            
            // Captured before the update helpers overwrite ProductCatalog, so SaveAndPopulate can
            // tell whether the old catalog also needs saving.
            ProductCatalog oldCatalog = CurrentCategory.ProductCatalog;

            // Must run before the update helpers, because it reads the parent and catalog the
            // category has before the move.
            AddOldParentToUpdateList(objectsToUpdate);

            if (SelectedNodeIsProductCatalogNode())
            {
                UpdateCategoryWithSelectedCatalog(objectsToUpdate);
            }
            else
            {
                UpdateCategoryWithSelectedCategory(objectsToUpdate);
            }

            // Moving to a parent in another catalog must carry the whole subtree with it, so the
            // category's catalog, as it now stands, is assigned down to every descendant.
            UpdateChildCategoriesToNewCatalog(CurrentCategory, CurrentCategory.ProductCatalog);
            SaveAndPopulate(CurrentCategory, objectsToUpdate, oldCatalog);
        }

        private void UpdateCategoryWithSelectedCategory(List<Dictionary<string, string>> objectsToUpdate)
        {
            // Category node values hold category ids; the category then takes on the catalog of
            // its new parent.
            var selectedCategory = Category.Get(Convert.ToInt32(CategorySelector.SelectedNode.Value));
            CurrentCategory.ParentCategory = selectedCategory;
            objectsToUpdate.Add(GetCategoryForSerialize(selectedCategory));
            CurrentCategory.ProductCatalog = selectedCategory.ProductCatalog;
        }

        private void UpdateCategoryWithSelectedCatalog(List<Dictionary<string, string>> objectsToUpdate)
        {
            // Catalog node values hold catalog ids; clearing ParentCategory makes the category a
            // root category of that catalog.
            var selectedCatalog = ProductCatalog.Get(Convert.ToInt32(CategorySelector.SelectedNode.Value));
            CurrentCategory.ProductCatalog = selectedCatalog;
            objectsToUpdate.Add(GetCatalogForSerialize(selectedCatalog));
            CurrentCategory.ParentCategory = null;
        }

        /// <summary>
        /// Depth-first, and it assigns the catalog to the category passed in as well as to each
        /// descendant.
        /// </summary>
        private void UpdateChildCategoriesToNewCatalog(Category category, ProductCatalog catalog)
        {
            category.ProductCatalog = catalog;
            foreach (Category childCategory in category.Categories)
            {
                UpdateChildCategoriesToNewCatalog(childCategory, catalog);
            }
        }

        private void AddOldParentToUpdateList(List<Dictionary<string, string>> objectsToUpdate)
        {
            if (CurrentCategory.ParentCategory == null)
            {
                // A category with no parent hangs directly under its catalog, so the catalog node
                // is what the client must refresh.
                objectsToUpdate.Add(GetCatalogForSerialize(CurrentCategory.ProductCatalog));
            }
            else
            {
                objectsToUpdate.Add(GetCategoryForSerialize(CurrentCategory.ParentCategory));
            }
        }

        /// <summary>
        /// Each refresh entry is a pair of id and nodeType. For example, moving a root category of
        /// catalog 3 under category 7 produces
        /// [{"id":"3","nodeType":"productCatalog"},{"id":"7","nodeType":"productCategory"}].
        /// </summary>
        private Dictionary<string, string> GetCatalogForSerialize(ProductCatalog catalog)
        {
            return new Dictionary<string, string>
            {
                { "id", catalog.ProductCatalogId.ToString() },
                { "nodeType", "productCatalog" }
            };
        }

        private Dictionary<string, string> GetCategoryForSerialize(Category category)
        {
            return new Dictionary<string, string>
            {
                { "id", category.CategoryId.ToString() },
                { "nodeType", "productCategory" }
            };
        }

        private string GetJavaScriptSerializedObject(List<Dictionary<string, string>> objectToSerialize)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(objectToSerialize);
        }

        private bool SelectedNodeIsProductCatalogNode()
        {
            // Catalog and category nodes both store bare numeric ids in Value, so the node kind is
            // told apart by the CSS class that PopulateTree writes into the node text.
            return CategorySelector.SelectedNode.Text.Contains("productCatalogNode");
        }

        private void SaveAndPopulate(Category category, List<Dictionary<string, string>> objectsToUpdate, ProductCatalog oldCatalog)
        {
            // Serialized before the pipelines run; the list holds the old parent first, then the
            // new one.
            string refreshJs = GetJavaScriptSerializedObject(objectsToUpdate);

            _saveCategoryPipeline.Execute(category);
            _saveCatalogPipeline.Execute(category.ProductCatalog);
            // Reference comparison: the catalog the category left is saved too, but only when it
            // differs from the new one.
            if (category.ProductCatalog != oldCatalog)
            {
                _saveCatalogPipeline.Execute(oldCatalog);
            }

            // The tree is rebuilt so it shows the new position before the script closes the
            // dialog.
            PopulateTree();
            CategorySelector.ExpandAll();

            IJavaScriptFactory refreshJavascript = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();
            ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh", refreshJavascript.CreateJavascript(new[]
            {
                refreshJavascript.RefreshChildrenFor(refreshJs), refreshJavascript.CloseModalWindowFunction()
            }));
        }

        protected bool CategoryHasNoParent()
        {
            return CurrentCategory.ParentCategory == null;
        }

        /// <summary>
        /// Walks up the ancestors, expanding each one, and stops at a node that has no parent.
        /// </summary>
        protected void ExpandSubTree(TreeNode node)
        {
            if (node.Parent == null)
            {
                return;
            }
            node.Parent.Expand();
            this.ExpandSubTree(node.Parent);
        }

        /// <summary>
        /// Adds one node per category under currentNode and recurses through
        /// Category.GetForCategory for the children.
        /// </summary>
        protected void PopulateCategoryTree(TreeNode currentNode, ICollection<Category> categories)
        {
            foreach (Category current in categories)
            {
                string url = string.Format("../../images/ui/{0}", Constants.UI.Icons.Category);
                
                TreeNode node = new TreeNode(string.Format("<div class='treeNodeName categoryNode {0}'>", GetSelectionClass(current)) + TextSanitizer.SanitizeOutput(current.Name) + "</div>", current.CategoryId.ToString(), url);
                
                // The category being moved cannot select itself as its own parent.
                if (current == CurrentCategory)
                {
                    node.SelectAction = TreeNodeSelectAction.None;
                }

                // The current parent starts out selected, so saving without a change picks the
                // same parent.
                if (current == CurrentCategory.ParentCategory)
                {
                    this.ExpandSubTree(node);
                    node.Collapse();
                    node.Selected = true;
                }
                else
                {
                    node.Collapse();
                }

                currentNode.ChildNodes.Add(node);

                // Skipping the recursion here keeps the moved category's descendants out of the
                // tree, so none of them can become its parent.
                if (current == CurrentCategory)
                {
                    node.SelectAction = TreeNodeSelectAction.None;
                    continue;
                }
                this.PopulateCategoryTree(node, Category.GetForCategory(current));
            }
        }

        private string GetSelectionClass(Category category)
        {
            if (category == CurrentCategory)
            {
                return NotSelectable;
            }
            return "";
        }

        protected void PopulateTree()
        {
            // Cleared first because SaveAndPopulate calls this again on postback, after the tree
            // has already been filled.
            this.CategorySelector.Nodes.Clear();
            CatalogItemType selectedItem = CatalogItemType.Product;
            if (selectedItem == CatalogItemType.None)
            {
                return;
            }

            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            foreach (ProductCatalogGroup catalogGroup in securityService.GetProductCatalogGroups())
            {
                string iconUrl =  string.Format("../../images/ui/{0}", Constants.UI.Icons.ProductCatalogGroup);
                TreeNode rootNode = new TreeNode("<div class='treeNodeName'>" + TextSanitizer.SanitizeOutput(catalogGroup.Name) + "</div>", catalogGroup.ProductCatalogGroupId.ToString(), iconUrl);
                // Catalog groups are containers only and cannot be chosen as a parent.
                rootNode.SelectAction = TreeNodeSelectAction.None;
                this.CategorySelector.Nodes.Add(rootNode);
                foreach (ProductCatalog current in catalogGroup.ProductCatalogs)
                {
                    if (!securityService.UserCanAccess(current))
                    {
                        return;
                    }

                    iconUrl = string.Format("../../images/ui/{0}", Constants.UI.Icons.ProductCatalog);

                    TreeNode node = new TreeNode(string.Format("<div class='treeNodeName productCatalogNode {0}'>", GetSelectionClassForCatalog(current)) + TextSanitizer.SanitizeOutput(current.Name) + "</div>", current.ProductCatalogId.ToString(), iconUrl);
                    
                    // Choosing the catalog a root category already sits in would change nothing,
                    // so that node is not selectable; GetSelectionClassForCatalog applies the same
                    // test for styling.
                    if (CurrentCategory.ParentCategory == null && CurrentCategory.ProductCatalog == current)
                    {
                        node.SelectAction = TreeNodeSelectAction.None;
                    }
                    
                    rootNode.ChildNodes.Add(node);
                    if (selectedItem == CatalogItemType.None || selectedItem == CatalogItemType.ProductCatalog || selectedItem == CatalogItemType.Category)
                    {
                        if (selectedItem == CatalogItemType.Category)
                        {
                            node.Selected = true;
                        }
                        else
                        {
                            rootNode.Selected = true;
                        }
                    }
                    else
                    {
                        // The catalog node receives the catalog's root categories, built
                        // recursively.
                        this.PopulateCategoryTree(node, Category.GetRootCategories(current));
                    }
                }
            }
        }

        private string GetSelectionClassForCatalog(ProductCatalog catalog)
        {
            if (CurrentCategory.ParentCategory == null && CurrentCategory.ProductCatalog == catalog)
            {
                return NotSelectable;
            }
            return "";
        }

        protected void SelectorTreeView_OnSelectedNodeChanged(object sender, EventArgs e)
        {
        }
    }
}
