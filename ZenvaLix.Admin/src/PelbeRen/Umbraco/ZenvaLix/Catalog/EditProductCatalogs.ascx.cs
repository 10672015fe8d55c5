/*
 * A user control for the product editor that shows a tree of catalog groups, catalogs and nested
 * categories, with checkboxes only on categories, and keeps the product's category links in step
 * with the checked boxes. On the first request the tree is built, with boxes pre-checked from the
 * product's current categories, or from the parent category when the product is new. When the view
 * raises Saved, links to categories that are no longer checked are deleted, and each newly checked
 * category gets the product added and is saved.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProductCatalogs : ViewEnabledControl<IEditProductView>
    {
        protected TreeView CatalogTreeView;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every request, postbacks included, because event
            // subscriptions do not carry over between requests.
            View.Saved += View_Saved;

            if (!View.IsPostBack)
            {
                BuildCatalogTreeView();
            }
        }

        private void View_Saved(object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<Product> e)
        {
            // When no box is checked the handler returns before reading the existing links, so
            // clearing every box leaves the current links in place.
            if (CatalogTreeView.CheckedNodes.Count == 0)
            {
                return;
            }

            var product = e.Entity;

            // new category ids
            var newIds = (from TreeNode a in CatalogTreeView.CheckedNodes select int.Parse(a.Value)).ToList();

            // old category ids
            var oldIds = (from relation in CategoryProductRelation.Find(x => x.ProductId == product.ProductId) select relation.CategoryId).ToList();

            // With old ids {1,2,3} and checked ids {2,4}, the links to 1 and 3 are deleted here, 4
            // is added below, and 2 is left untouched.
            var obsoleteRelations = oldIds.Except(newIds).ToList();
            if (obsoleteRelations.Count != 0)
            {
                foreach (var oldRelation in obsoleteRelations)
                {
                    var obsolete = CategoryProductRelation.SingleOrDefault(x => x.ProductId == product.ProductId && x.CategoryId == oldRelation);
                    obsolete.Delete();
                }
            }

            var newRelations = newIds.Except(oldIds).ToList();
            foreach (var categoryId in newRelations)
            {
                var category = Category.SingleOrDefault(a => a.CategoryId == categoryId);
                // The category is saved after each addition, so every new link is stored on its
                // own.
                category.AddProduct(product, 0);
                category.Save();
            }
        }

        private void BuildCatalogTreeView()
        {
            // Only groups that are not deleted are taken, ordered by name.
            var groups = from @group in ProductCatalogGroup.All()
                         where !@group.Deleted
                         orderby @group.Name
                         select @group;

            // Only category nodes show a checkbox, so CheckedNodes in the save handler holds
            // category ids alone and every Value parses as an int.
            var rootNode = new TreeNode("ZenvaLix");
            var idsForProduct = GetCategoryIdsForProduct();

            foreach (var catalogGroup in groups.Where(x => !x.Deleted))
            {
                // The group id is stored as the node value, but the node cannot be checked.
                var catalogGroupTreeNode = new TreeNode(HttpUtility.HtmlEncode(catalogGroup.Name), catalogGroup.ProductCatalogGroupId.ToString()) { ShowCheckBox = false };

                var catalogs = ProductCatalog.Find(x => x.ProductCatalogGroupId == catalogGroup.ProductCatalogGroupId && !x.Deleted);

                foreach (var catalog in catalogs)
                {
                    var parent = new TreeNode(HttpUtility.HtmlEncode(catalog.Name), catalog.ProductCatalogId.ToString()) { ShowCheckBox = false };

                    foreach (var category in Category.GetRootCategories(catalog))
                    {
                        BuildCategoryStructureRecursive(category, parent, idsForProduct);
                    }

                    catalogGroupTreeNode.ChildNodes.Add(parent);
                }

                rootNode.ChildNodes.Add(catalogGroupTreeNode);
            }

            CatalogTreeView.Nodes.Add(rootNode);
        }


        /// <summary>
        /// Depth-first: the child's whole subtree is built before the child is attached to its
        /// parent, and deleted subcategories are skipped along with everything beneath them.
        /// </summary>
        private void BuildCategoryStructureRecursive(Category category, TreeNode parentNode, ICollection<int> selectedIds)
        {
            var childNode = new TreeNode(HttpUtility.HtmlEncode(category.Name), category.CategoryId.ToString())
                                {
                                    ShowCheckBox = true,
                                    Checked = selectedIds.Contains(category.CategoryId),
                                };

            var categories = (from x in category.Categories where !x.Deleted select x);
            foreach (var c in categories)
            {
                BuildCategoryStructureRecursive(c, childNode, selectedIds);
            }

            parentNode.ChildNodes.Add(childNode);
        }

        private ReadOnlyCollection<int> GetCategoryIdsForProduct()
        {
            var categories = new List<int>();

            // A new product has no links yet, so its parent category is pre-checked.
            if (View.IsNew)
            {
                categories.Add(View.ParentCategoryId);
            }
            else
            {
                // An existing view with no Product yields an empty list, leaving every box
                // unchecked.
                if (View.Product != null)
                {
                    foreach (Category c in View.Product.GetCategories())
                    {
                        categories.Add(c.CategoryId);
                    }
                }
            }

            return categories.AsReadOnly();
        }
    }
}
