/*
 * Shows the children of one catalog node as HTML table rows and saves the new order posted back
 * for them. The children are the products in a category, the root categories of a product catalog,
 * or the subcategories of a category. On the first request OnPreRender reads the "id" and "sort"
 * query values, fills _nodes and writes one row per node into lt_nodes. It keeps the "sort" value
 * and, for products, the category id in ViewState so the postback can use them. SaveButton_Clicked
 * numbers the comma-separated ids in NewSortOrder from 1, stores those numbers, and registers a
 * script that closes the modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.ViewObjects;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public class SortCatalog : System.Web.UI.Page
    {
        protected Literal lt_nodes;
        protected TextBox NewSortOrder;
        protected Button SaveButton;

        /// <summary>
        /// Filled only on the first, non-postback request, so it stays empty while the save handler
        /// runs.
        /// </summary>
        private readonly List<Sortable> _nodes = new List<Sortable>();
        private readonly IJavaScriptFactory _javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();

        private IJavaScriptFactory JavaScriptFactory { get { return _javaScriptFactory; } }

        protected override void OnPreRender( EventArgs e )
        {
            base.OnPreRender( e );

            // if this is a postback there is no need to build the form
            if(IsPostBack)
            {
                return;
            }

            TypeIdentifierExtractor typeIdentifierExtractor = new TypeIdentifierExtractor();
            TypeIdentifier typeIdentifier = typeIdentifierExtractor.Get(Request.QueryString["id"]);
            string type = typeIdentifier.Type;
            int nodeId = typeIdentifier.Id;
            string sort = Request.QueryString["sort"];
            // Kept as the raw query string; SaveButton_Clicked parses it with bool.TryParse, so
            // only a value such as "true" selects product mode.
            ViewState["SortProducts"] = sort;

            // If the extracted id is zero or negative, no nodes are loaded and the list renders
            // with no rows.
            if (nodeId > 0)
            {
                switch (type)
                {
                    // display sortable product entities for a specific category
                    case "product":
                        Category category = Category.Find(c => c.CategoryId == nodeId).FirstOrDefault();
                        ViewState["CategoryId"] = category.CategoryId;

                        // Ordered by the relation's SortOrder, so rows show the products' current
                        // order within this category.
                        var products = from rel in category.CategoryProductRelations
                                       join p in Product.All() on rel.Product.ProductId equals p.ProductId
                                       orderby rel.SortOrder
                                       select new { products = p, sortorder = rel.SortOrder };

                        foreach (var product in products)
                        {
                            _nodes.Add(CreateNode(product.products.ProductId, product.sortorder, product.products.Name));
                        }
                        break;

                    case "productcatalog":
                        ProductCatalog productCatalog = ProductCatalog.Get(nodeId);
                        foreach(Category c in productCatalog.GetRootCategories())
                        {
                            _nodes.Add(CreateNode(c.CategoryId, c.SortOrder, c.Name));
                        }
                        break;

                    case "category":
                        Category cat = Category.Get(nodeId);
                        foreach (Category c in cat.GetCategories())
                        {
                            _nodes.Add(CreateNode(c.CategoryId, c.SortOrder, c.Name));
                        }
                        break;

                }
            }

            // An empty key skips sorting, so the rows keep the order in which the switch above
            // loaded them.
            BindNodesToList(string.Empty);
        }

        private void BindNodesToList(string sortBy)
        {
            if(!string.IsNullOrEmpty(sortBy))
            {
                // Only "nodeName" is recognised; any other key leaves the list order unchanged.
                switch(sortBy)
                {
                    case "nodeName":
                        _nodes.Sort(new NodeNameCompare());
                        break;
                }
            }

            foreach (Sortable sortable in _nodes)
            {
                // Appends to the literal's existing text. Only the name is HTML-encoded, because
                // Id and SortOrder are integers.
                lt_nodes.Text += "<tr id='node_" + sortable.Id + "'><td>" + HttpUtility.HtmlEncode(sortable.Name) + "</td><td style='text-align: center;'>" + sortable.SortOrder + "</td></tr>";
            }
        }

        private static Sortable CreateNode( int id, int sortOrder, string name )
        {
            return new Sortable
                {
                    Id = id,
                    SortOrder = sortOrder,
                    Name = name
                };
        }

        class NodeNameCompare : IComparer<Sortable>
        {
            public int Compare(Sortable x, Sortable y)
            {
                // Uses string.CompareTo, which compares names by the current culture.
                return x.Name.CompareTo(y.Name);
            }
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            int sortOrder = 1;

            bool sortProducts;
            // A missing or unparsable value leaves sortProducts false, so the ids are treated as
            // category ids.
            bool.TryParse(ViewState["SortProducts"] as string, out sortProducts);

            if (sortProducts)
            {
                int categoryId = (int) ViewState["CategoryId"];
                // Removes every product link in the category before the loop recreates one per
                // submitted id, so any product not listed in NewSortOrder is no longer linked to
                // the category.
                CategoryProductRelation.Delete(relation => relation.Category.CategoryId == categoryId);
            }

            foreach (string id in NewSortOrder.Text.Split(','))
            {
                int nodeId;
                if(int.TryParse(id, out nodeId))
                {
                    if(sortProducts)
                    {
                        int categoryId = (int)ViewState["CategoryId"];
                        CategoryProductRelation newRelation = new CategoryProductRelation();
                        newRelation.Category = Category.Get(categoryId);
                        newRelation.Product = Product.Get(nodeId);
                        newRelation.SortOrder = sortOrder;
                        newRelation.Save();
                    }
                    else
                    {
                        Category category = Category.Get(nodeId);
                        category.SortOrder = sortOrder;
                        category.Save();
                    }

                    // Increments only for ids that parse. For example, "12,7,,x,3" gives 12 order
                    // 1, 7 order 2 and 3 order 3, and the empty and "x" entries are skipped.
                    sortOrder++;
                }
            }

            CreateAndRegisterRefreshScript(sortProducts);
        }

        private void CreateAndRegisterRefreshScript(bool sortProducts)
        {
            string javaScript;

            if (sortProducts)
            {
                javaScript = JavaScriptFactory.CreateJavascript(new[] { JavaScriptFactory.CloseModalWindowFunction() });
            }
            else
            {
                // In category mode the script runs ChildNodeAddedFunction before the close-window
                // calls.
                javaScript = JavaScriptFactory.CreateJavascript(new[] { JavaScriptFactory.ChildNodeAddedFunction(), JavaScriptFactory.CloseModalWindowFunction(), JavaScriptFactory.CloseModalWindowFunction() });
            }

            // The block is registered under the key "refresh" for this page type.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", javaScript);
        }
    }
}
