/*
 * Lists the children of a catalog node in a dialog so they can be reordered, then writes the new
 * order back. On first load, the query string picks one of three lists: the products of a
 * category, the root categories of a catalog, or the subcategories of a category. These are
 * rendered as table rows. Whether products were listed, and their category id, are kept in view
 * state for the save postback. On save, the comma-separated ids posted in NewSortOrder get
 * ascending sort orders, either by rewriting category product relations or by updating each
 * category's SortOrder. A script then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco;
using ZenvaLix.Umbraco.Menu;
using ZenvaLix.Umbraco.UI;
using umbraco.cms.presentation.sort;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Catalog.Dialogs
{
	public class SortCatalog : Page
	{
		#region Private Methods

		protected override void OnLoad(EventArgs e)
		{
			JavaScriptFactory.RegisterZenvaLixScript();
			base.OnLoad(e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The list is only built on first display. Values written to view state here still
			// persist, because view state is saved after pre-render.
			base.OnPreRender(e);

			// Only load on initial load, not on postback
			if (IsPostBack) return;

			string queryNodeId = Request.QueryString["ID"];

			LoadCatalog.CatalogNodeType type = LoadCatalog.GetCatalogTypeForNode(queryNodeId);

			int nodeId = LoadCatalog.GetIdFromString(queryNodeId);

			// Any products key in the query string, whatever its value, switches to product
			// sorting.
			bool sortProducts = Request.QueryString["products"] != null;

			ViewState["SortProducts"] = sortProducts;

			// A node id that is not positive renders no rows at all.
			if (nodeId > 0)
			{
				if (sortProducts)
				{
					Category category = Category.Find(c => c.CategoryId == nodeId).FirstOrDefault();
					ViewState["CategoryId"] = category.CategoryId;

					// Products come out in their current relation order, so the numbers shown in
					// the rows ascend.
					var products = from rel in category.CategoryProductRelations
								   join prod in Product.All() on rel.ProductId equals prod.ProductId
								   orderby rel.SortOrder
								   select new { prod.ProductId, prod.Name, rel.SortOrder };

					foreach (var p in products)
					{
						_nodes.Add(CreateNode(p.ProductId, p.SortOrder, p.Name));
					}

				}
				else
				{
					// Catalog nodes list their root categories and category nodes list their
					// subcategories. Other node types add nothing, but an empty list is still
					// bound.
					switch (type)
					{
						case LoadCatalog.CatalogNodeType.Catalog:

							ProductCatalog catalog = ProductCatalog.All().Where(x => x.ProductCatalogId == nodeId).FirstOrDefault();

							foreach (Category category in catalog.GetRootCategories())
							{
								_nodes.Add(CreateNode(category.CategoryId, category.SortOrder, category.Name));
							}

							break;
						case LoadCatalog.CatalogNodeType.Category:

							Category cat = Category.Find(c => c.CategoryId == nodeId).FirstOrDefault();

							foreach (Category subCategory in cat.GetCategories())
							{
								_nodes.Add(CreateNode(subCategory.CategoryId, subCategory.SortOrder, subCategory.Name));
							}

							break;
						default:
							//do nothing
							break;
					}


				}
				// An empty sortBy skips the name sort, keeping the order built above.
				BindNodesToList(String.Empty);
			}

		}

	    /// <summary>
	    /// Filled during pre-render and read by BindNodesToList within the same request.
	    /// </summary>
	    private readonly List<SortableNode> _nodes = new List<SortableNode>();

		protected umbraco.uicontrols.Pane sortPane;
		protected Literal lt_nodes;
		protected TextBox NewSortOrder;
		protected Button SaveButton;
		#endregion

	    private void BindNodesToList(string sortBy)
	    {
			if (!string.IsNullOrEmpty(sortBy))
			{
				switch (sortBy)
				{
					case "nodeName":
						_nodes.Sort(new NodeNameCompare());
						break;
				}
			}

		    // actually build the nodes list to sort
			foreach (SortableNode node in _nodes)
			{
                // Rows are appended to the literal's text. Each row id carries the node id, and
                // the second cell shows its current sort order.
                lt_nodes.Text += "<tr id='node_" + node.id + "'><td>" + node.Name + "</td><td style='text-align: center;'>" + node.sortOder + "</td></tr>";
			}
	    }

		private class NodeNameCompare : IComparer<SortableNode>
		{
			public int Compare(SortableNode x, SortableNode y)
			{
				// string.CompareTo uses a culture-sensitive comparison of the two names.
				return x.Name.CompareTo(y.Name);
			}
		}

		private static SortableNode CreateNode(int id, int sortOrder, string name)
		{
			return new SortableNode()
			{
				id = id,
				sortOder = sortOrder,
				Name = name

			};
		}


		protected void SaveButton_Clicked(object sender, EventArgs e)
		{
			// Sort orders start at 1 and only advance for entries that parse as integers, so
			// "12,7,x,3" gives 12→1, 7→2, 3→3.
			int counter = 1;

			var sortProducts = (ViewState["SortProducts"] != null && (bool)ViewState["SortProducts"]);

			if (sortProducts)
			{
				//Delete CategoryProductRelations from DB first
				int categoryId = (int)ViewState["CategoryId"];
				
					// Every existing relation of the category is removed first, and the loop below
					// re-creates one per posted product id. A product missing from the posted list
					// therefore ends up with no relation to the category.
					CategoryProductRelation.Delete(relation => relation.CategoryId == categoryId);

			}

			foreach (string node in NewSortOrder.Text.Split(','))
			{
				int nodeId;
				if (int.TryParse(node, out nodeId))
				{
					if (sortProducts)
					{
						//create a new CategoryProductRelation
						int categoryId = (int)ViewState["CategoryId"];
						var categoryProductRelation =
							new CategoryProductRelation()
								{
									Category = Category.Get(categoryId),
									Product = Product.Get(nodeId),
									SortOrder = counter
								}; 
						
						categoryProductRelation.Save();
					}
					else
					{
						// In category mode, each category keeps its identity and only its
						// SortOrder is overwritten.
						var category = Category.Get(nodeId);

						category.SortOrder = counter;

						category.Save();
					}

					counter++;
				}
			}

			CreateAndRegisterRefreshScript(sortProducts);
		}

		private void CreateAndRegisterRefreshScript(bool sortProducts)
		{
			string script;

			// Product sorting only closes the dialog, while category sorting calls
			// ChildNodeAddedFunction before closing.
			if (sortProducts)
			{
				script = JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.CloseModalWindowFunction()
					);
			}
			else
			{
				script = JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.ChildNodeAddedFunction(),
					JavaScriptFactory.CloseModalWindowFunction()
					);
			}

			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
		}

	}
}
