/*
 * A web user control for picking catalog items (product catalog groups, catalogs, categories,
 * products or product variants). The admin browses a tree of groups, catalogs and categories and
 * chooses from a list box of candidates. Page_Load restores the selection type and mode from
 * ViewState on postbacks and, on every request, creates a nested IItemSelector matching
 * SelectType. On the first request it builds the tree and fills the candidate list. In
 * multiple-select mode, the add and remove buttons move entries between the candidate list and the
 * selected list, and refills leave out ids already selected. GetSelectedValues hands the chosen
 * ids to the host page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Catalog.Dialogs {
	public class CatalogItemSelector : UserControl {
		/// <summary>
		/// Counts only nodes below the roots, as CountNodes does, so two groups holding three
		/// catalogs each count as 6.
		/// </summary>
		private const int MAX_TREENODES_WHEN_EXPANDED = 40;

		protected PlaceHolder SelectedItemsLabelPlaceHolder;
		protected TreeView SelectorTreeView;
		protected ListBox CatalogItemsListBox;
		protected Button AddRelationsButton;
		protected Button RemoveRelationsButton;
		protected ListBox SelectedCatalogItemListBox;

		private CatalogItemType _selectType;
		/// <summary>
		/// Set by the host before the first load; on postbacks Page_Load overwrites it from
		/// ViewState.
		/// </summary>
		public CatalogItemType SelectType {
			get { return _selectType; }
			set { _selectType = value; }
		}

		private bool _multipleSelect;
		public bool MultipleSelect {
			get { return _multipleSelect; }
			set { _multipleSelect = value; }
		}

		protected void Page_Load(object sender, EventArgs e) {
			if (IsPostBack) {
				// Unboxing depends on the values stored in ViewState during the first load below.
				SelectType = (CatalogItemType) ViewState["SelectType"];
				MultipleSelect = (bool) ViewState["MultipleSelect"];
			} else {
				DataBind();
			}

			// The strategy object is not persisted, so it is rebuilt on each request; any
			// SelectType other than these five throws.
			if (SelectType == CatalogItemType.ProductCatalogGroup)
				_itemSelectorType = new ProductCatalogGroupItemSelector(this);
			else if (SelectType == CatalogItemType.ProductCatalog)
				_itemSelectorType = new ProductCatalogItemSelector(this);
			else if (SelectType == CatalogItemType.Category)
				_itemSelectorType = new CategoryItemSelector(this);
			else if (SelectType == CatalogItemType.Product)
				_itemSelectorType = new ProductItemSelector(this);
			else if (SelectType == CatalogItemType.ProductVariant)
				_itemSelectorType = new ProductVariantItemSelector(this);
			else
				throw new ArgumentException("SelectType not supported.");

			// In single-select mode only the candidate list is used, and GetSelectedValues reads
			// its selected value.
			if (!MultipleSelect) {
				CatalogItemsListBox.SelectionMode = ListSelectionMode.Single;
				AddRelationsButton.Visible = false;
				RemoveRelationsButton.Visible = false;
				SelectedCatalogItemListBox.Visible = false;
				SelectedItemsLabelPlaceHolder.Visible = false;
			}

			// Tree nodes and list items are built only here; postbacks get them back from view
			// state.
			if (!IsPostBack) {
				PopulateTree();
				SelectorTreeView.SelectedNodeStyle.BackColor = Color.FromArgb(153, 222, 253);

				ViewState.Add("SelectType", SelectType);
				ViewState.Add("MultipleSelect", MultipleSelect);

				// Example: one group with two catalogs holding five categories in all gives 2 + 5
				// = 7, which is within the limit of 40, so the whole tree is expanded.
				int numberOfNodes = SelectorTreeView.Nodes.Cast<TreeNode>().Sum(node => CountNodes(node));
				if (numberOfNodes <= MAX_TREENODES_WHEN_EXPANDED) {
					SelectorTreeView.ExpandAll();
				}

				// Depends on PopulateTree having marked a node selected, since most strategies
				// read SelectorTreeView.SelectedNode.
				_itemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
			}
		}

		/// <summary>
		/// Moves each highlighted candidate into the selected list. An id already present there is
		/// still removed from the candidates but not added twice; for example, highlighting id 5
		/// when 5 is already selected just drops it from the left list.
		/// </summary>
		protected void AddRelationsButton_Click(object sender, EventArgs e) {
			var listItems = GetListItems(CatalogItemsListBox, true);
			var selectedListItemIds = GetIdList(SelectedCatalogItemListBox, false);

			foreach (ListItem listItem in listItems) {
				CatalogItemsListBox.Items.Remove(listItem);
				var idOfListItemToAdd = int.Parse(listItem.Value);
				if (selectedListItemIds.Contains(idOfListItemToAdd)) {
					continue;
				}
				SelectedCatalogItemListBox.Items.Add(listItem);
			}
		}


		protected void RemoveRelationsButton_Click(object sender, EventArgs e) {
			var listItems = GetListItems(SelectedCatalogItemListBox, true);

			foreach (ListItem listItem in listItems) {
				SelectedCatalogItemListBox.Items.Remove(listItem);
			}

			// Refilling after removal makes the removed ids reappear as candidates, because each
			// strategy filters candidates only by what is still in the selected list.
			_itemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
		}

		/// <summary>
		/// The list is refilled only when the clicked node sits at the level that holds the wanted
		/// items. Category nodes always qualify, catalog nodes qualify when selecting categories,
		/// and group nodes qualify when selecting catalogs. Any other node disables the list.
		/// </summary>
		protected void SelectorTreeView_OnSelectedNodeChanged(object sender, EventArgs e) {
			CatalogItemType catalogItemType = GetItemTypeFromTreeViewDepth(SelectorTreeView.SelectedNode.Depth);

			if (catalogItemType == CatalogItemType.Category)
				_itemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
			else if (catalogItemType == CatalogItemType.ProductCatalog && SelectType == CatalogItemType.Category)
				_itemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
			else if (catalogItemType == CatalogItemType.ProductCatalogGroup && SelectType == CatalogItemType.ProductCatalog)
				_itemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
			else
				DisableList(CatalogItemsListBox);
		}

		/// <summary>
		/// Mirrors the tree PopulateTree builds: depth 0 is a group, depth 1 is a catalog, and any
		/// deeper node is a category.
		/// </summary>
		protected CatalogItemType GetItemTypeFromTreeViewDepth(int depth) {
			if (depth == 0)
				return CatalogItemType.ProductCatalogGroup;
			if (depth == 1)
				return CatalogItemType.ProductCatalog;

			return CatalogItemType.Category;
		}

		/// <summary>
		/// Counts descendants but not the node itself. For example, a node with two children, one
		/// of which has three children, gives 2 + (3 + 0) = 5.
		/// </summary>
		protected int CountNodes(TreeNode node) {
			return node.ChildNodes.Count + node.ChildNodes.Cast<TreeNode>().Sum(childNode => CountNodes(childNode));
		}

		/// <summary>
		/// Node values hold ids as strings, which the strategies parse back. Names are HTML-encoded
		/// because the node text is rendered as markup inside a div. When selecting groups the tree
		/// stays empty.
		/// </summary>
		protected void PopulateTree() {
			if (SelectType == CatalogItemType.ProductCatalogGroup)
				return;

			foreach (ProductCatalogGroup productCatalogGroup in ProductCatalogGroup.All()) {
				TreeNode productCatalogGroupNode = new TreeNode(@"<div class='treeNodeName'>" + HttpUtility.HtmlEncode(productCatalogGroup.Name) + "</div>",
					productCatalogGroup.ProductCatalogGroupId.ToString(), "/umbraco/images/umbraco/folders-stack.png");
				SelectorTreeView.Nodes.Add(productCatalogGroupNode);

				// When selecting catalogs the tree stops at groups, and a group node is left
				// selected so the list can show its catalogs.
				if (SelectType == CatalogItemType.ProductCatalogGroup || SelectType == CatalogItemType.ProductCatalog) {
					productCatalogGroupNode.Selected = true;
					continue;
				}

				foreach (ProductCatalog productCatalog in productCatalogGroup.ProductCatalogs) {
					TreeNode productCatalogNode = new TreeNode(@"<div class='treeNodeName'>" + HttpUtility.HtmlEncode(productCatalog.Name) + "</div>", productCatalog.ProductCatalogId.ToString(), "/umbraco/images/umbraco/folder.png");
					productCatalogGroupNode.ChildNodes.Add(productCatalogNode);

					if (SelectType == CatalogItemType.ProductCatalogGroup || SelectType == CatalogItemType.ProductCatalog || SelectType == CatalogItemType.Category) {
						// When selecting categories the tree stops at catalogs, and a catalog node
						// is selected so its categories are listed.
						if (SelectType == CatalogItemType.Category)
							productCatalogNode.Selected = true;
						else
							productCatalogGroupNode.Selected = true;
						continue;
					}

					// Category levels are added only when selecting products or variants.
					IList<Category> rootCategories = Category.GetRootCategories(productCatalog);

					PopulateCategoryTree(productCatalogNode, rootCategories);
				}
			}
		}

		/// <summary>
		/// Builds the category subtree depth-first, recursing through each category's children from
		/// Category.GetForCategory.
		/// </summary>
		protected void PopulateCategoryTree(TreeNode currentNode, ICollection<Category> categories) {
			foreach (Category category in categories) {
				TreeNode treeNode = new TreeNode(@"<div class='treeNodeName'>" + HttpUtility.HtmlEncode(category.Name) + "</div>", category.CategoryId.ToString(), "/umbraco/images/umbraco/folder-open-document.png");

				// The category named by the query string's parent category id is selected so that
				// its products are listed.
				if (category.CategoryId == QueryString.Catalog.ParentCategoryId) {
					ExpandSubTree(treeNode);
					treeNode.Collapse();
					treeNode.Selected = true;
				} else
					treeNode.Collapse();

				// A parent id of 0 marks each category node selected as it is created.
				if (QueryString.Catalog.ParentCategoryId == 0)
					treeNode.Selected = true;

				currentNode.ChildNodes.Add(treeNode);

				PopulateCategoryTree(treeNode, Category.GetForCategory(category));
			}
		}

		/// <summary>
		/// Walks up the parent chain and expands each ancestor, stopping at a root whose Parent is
		/// null.
		/// </summary>
		protected void ExpandSubTree(TreeNode node) {
			if (node.Parent == null)
				return;
			node.Parent.Expand();
			ExpandSubTree(node.Parent);
		}

		/// <summary>
		/// Shows a single placeholder entry in a disabled list so nothing can be chosen from a
		/// level that holds no wanted items.
		/// </summary>
		private void DisableList(ListBox listBox) {
			listBox.Enabled = false;
			listBox.Items.Clear();
			listBox.Items.Add(new ListItem("Empty"));
		}

		/// <summary>
		/// Multiple-select mode returns every id in the selected list whether or not it is
		/// highlighted. Single-select mode returns the one chosen candidate, or an empty list if
		/// none is chosen.
		/// </summary>
		public IList<int> GetSelectedValues() {
			IList<int> list = new List<int>();

			if (MultipleSelect) {
				list = GetIdList(SelectedCatalogItemListBox, false);
			} else if (!string.IsNullOrEmpty(CatalogItemsListBox.SelectedValue)) {
				list.Add(int.Parse(CatalogItemsListBox.SelectedValue));
			}

			return list;
		}
		public ListBox GetSelectedCatalogItemListBox() {
			return SelectedCatalogItemListBox;
		}

		/// <summary>
		/// Each item value must be an integer string, since int.Parse throws otherwise.
		/// </summary>
		public IList<int> GetIdList(ListBox listBox, bool onlySelected) {
			var strList = GetListItems(listBox, onlySelected).Select(a => a.Value).ToList();
			return strList.Select(x => int.Parse(x)).ToList();
		}

		protected IList<ListItem> GetListItems(ListBox treeView, bool onlySelected) {
			// onlySelected filters by each item's Selected flag; otherwise all items are returned
			// in list order.
			return onlySelected ? treeView.Items.Cast<ListItem>().Where(x => x.Selected).ToList() : treeView.Items.Cast<ListItem>().ToList();
		}

		/// <summary>
		/// Assigned in Page_Load before any event handler runs.
		/// </summary>
		private IItemSelector _itemSelectorType { get; set; }

		/// <summary>
		/// PopulateCatalogItemsFromSelectedCategory fills the candidate list for the current tree
		/// selection; PopulateRelatedProductList fills the selected list.
		/// </summary>
		public interface IItemSelector {
			void PopulateCatalogItemsFromSelectedCategory(ListBox listBox);
			void PopulateRelatedProductList();
		}

		private class ProductVariantItemSelector : IItemSelector {
			private readonly CatalogItemSelector _catalogItemSelector;

			public ProductVariantItemSelector(CatalogItemSelector catalogItemSelector) {
				_catalogItemSelector = catalogItemSelector;
			}

			#region ItemSelectorType

			/// <summary>
			/// Candidates are the products related to the selected category node, excluding the
			/// product in the query string's Common.Id and any id already selected. Each product is
			/// followed by its variants, found by ParentProductId and prefixed with "--". Variants
			/// are not checked against the selected list.
			/// </summary>
			public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox) {
				var list = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
				var query = CategoryProductRelation.All().Where(a => a.CategoryId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value) && a.ProductId != QueryString.Common.Id);

				if (list.Count != 0) {
					query = query.Where(x => !list.Contains(x.ProductId));
				}

				var productViewObjects = query.Select(relation => new ViewObject {
					Text = String.Format("{0} - {1}", relation.Product.Sku, relation.Product.Name),
					Value = (int)relation.Product.ProductId
				});


				var viewObjects = new List<ViewObject>();

				// Enumerating runs the relation query, and each product then issues one more query
				// for its variants.
				foreach (ViewObject productViewObject in productViewObjects) {
					viewObjects.Add(productViewObject);

					//Add related variants to the list
					viewObjects.AddRange(
						Product.All().Where(x => x.ParentProductId == productViewObject.Value).Select(x => new ViewObject {
								Text = String.Format("-- {0} - {1}", x.VariantSku, x.Name),
								Value = (int)x.ProductId
							}));
				}


				listBox.Enabled = true;
				listBox.Items.Clear();
				listBox.DataSource = viewObjects;

				listBox.DataBind();
			}

			public void PopulateRelatedProductList() {
				// Reads the product relations whose ProductId matches the product in the query
				// string.
				var productRelationList = ProductRelation.All().Where(a => a.ProductId == QueryString.Common.Id);

				var dataSource = productRelationList.Select(a => new ViewObject {
							Text = String.Format("{0} - {1}", a.Product.Sku, a.Product.Name),
							Value = (int)a.Product.ProductId
						});

				_catalogItemSelector.SelectedCatalogItemListBox.DataSource = dataSource;

				_catalogItemSelector.SelectedCatalogItemListBox.DataBind();
			}

			#endregion
		}

		public class ProductItemSelector : IItemSelector {
			private readonly CatalogItemSelector _catalogItemSelector;
			public ProductItemSelector(CatalogItemSelector catalogItemSelector) {
				_catalogItemSelector = catalogItemSelector;
			}

			#region ItemSelectorType

			/// <summary>
			/// Same candidate rules as for variants, but lists products only, formatted as "Sku -
			/// Name".
			/// </summary>
			public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox) {
				var list = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
				var query = CategoryProductRelation.All().Where(a => a.CategoryId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value) && a.ProductId != QueryString.Common.Id);

				if (list.Count != 0) {
					query = query.Where(x => !list.Contains(x.ProductId));
				}

				listBox.Enabled = true;
				listBox.Items.Clear();
				listBox.DataSource = query.Select(relation => new ViewObject { Text = String.Format("{0} - {1}", relation.Product.Sku, relation.Product.Name), Value = (int)relation.Product.ProductId });
				listBox.DataBind();
			}

			/// <summary>
			/// Fills the selected list with the RelatedProduct side of each relation owned by the
			/// query-string product.
			/// </summary>
			public void PopulateRelatedProductList() {
				var productRelationList = ProductRelation.All().Where(a => a.ProductId == QueryString.Common.Id);

				var dataSource = productRelationList.Select(a => new ViewObject {
					Text = String.Format("{0} - {1}", a.RelatedProduct.Sku, a.RelatedProduct.Name), 
					Value = (int)a.RelatedProduct.ProductId 
				});

				_catalogItemSelector.SelectedCatalogItemListBox.DataSource = dataSource;

				_catalogItemSelector.SelectedCatalogItemListBox.DataBind();
			}

			#endregion
		}

		private class CategoryItemSelector : IItemSelector {
			private readonly CatalogItemSelector _catalogItemSelector;
			public CategoryItemSelector(CatalogItemSelector catalogItemSelector) {
				_catalogItemSelector = catalogItemSelector;
			}

			#region ItemSelectorType

			/// <summary>
			/// The selected node here is a catalog node, so its value is read as a
			/// ProductCatalogId; already-selected category ids are left out.
			/// </summary>
			public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox) {
				var list = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
				var query = Category.All().Where(x => x.ProductCatalogId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value));

				if (list.Count != 0) {
					query = query.Where(x => !list.Contains(x.CategoryId));
				}

				listBox.Enabled = true;
				listBox.Items.Clear();
				// ToList runs the query now, before binding.
				listBox.DataSource = query.Select(x => new ViewObject { Text = x.Name, Value = x.CategoryId }).ToList();
				listBox.DataBind();
			}

			public void PopulateRelatedProductList() {}

			#endregion
		}

		private class ProductCatalogItemSelector : IItemSelector {
			private readonly CatalogItemSelector _catalogItemSelector;
			public ProductCatalogItemSelector(CatalogItemSelector catalogItemSelector) {
				_catalogItemSelector = catalogItemSelector;
			}

			#region ItemSelectorType

			/// <summary>
			/// The selected node is a group node, and the catalogs in that group are listed,
			/// excluding those already selected.
			/// </summary>
			public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox) {
				var list = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
				var query = ProductCatalog.All().Where(x => x.ProductCatalogGroupId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value));

				if (list.Count != 0) {
					query = query.Where(x => !list.Contains(x.ProductCatalogId));
				}

				listBox.Enabled = true;
				listBox.Items.Clear();
				listBox.DataSource = query.Select(x => new ViewObject { Text = x.Name, Value = x.ProductCatalogId }).ToList();
				listBox.DataBind();
			}

			public void PopulateRelatedProductList() {}

			#endregion
		}

		private class ProductCatalogGroupItemSelector : IItemSelector {
			private readonly CatalogItemSelector _catalogItemSelector;
			public ProductCatalogGroupItemSelector(CatalogItemSelector catalogItemSelector) {
				_catalogItemSelector = catalogItemSelector;
			}

			#region ItemSelectorType

			/// <summary>
			/// Ignores the tree, which is empty in this mode, and lists every group not yet
			/// selected.
			/// </summary>
			public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox) {
				var list = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
				var query = ProductCatalogGroup.All();

				if (list.Count != 0) {
					query = query.Where(x => !list.Contains(x.ProductCatalogGroupId));
				}

				listBox.Enabled = true;
				listBox.Items.Clear();
				listBox.DataSource = query.Select(x => new ViewObject { Text = x.Name, Value = x.ProductCatalogGroupId }).ToList();
				listBox.DataBind();
			}

			public void PopulateRelatedProductList() { }

			#endregion
		}

		/// <summary>
		/// A row bound to the list boxes, pairing a display label with an integer id that GetIdList
		/// later parses back from the item value.
		/// </summary>
		private class ViewObject {
			public string Text { get; set; }
			public int Value { get; set; }
		}
	}
}
