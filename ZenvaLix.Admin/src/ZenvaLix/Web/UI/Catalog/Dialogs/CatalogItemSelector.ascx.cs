/*
 * Provides a catalog picker control: a tree of catalog groups, catalogs and categories, a
 * candidate list filled from the selected tree node, and, in multi-select mode, a second list of
 * chosen items fed by add and remove buttons. On every request Page_Load picks one IItemSelector
 * strategy from SelectType, and that strategy fills the candidate list while leaving out ids
 * already in the chosen list. The host must set SelectType and MultipleSelect before the first
 * load. They are then kept in ViewState and restored on postbacks. Hosts read the result through
 * GetSelectedValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public partial class CatalogItemSelector : System.Web.UI.UserControl
    {
        /// <summary>
        /// Limit on the number of non-root tree nodes, as counted by CountNodes. If the tree holds
        /// no more than this, Page_Load expands it fully on the first load. Otherwise each node
        /// keeps the collapsed state set while the tree was built.
        /// </summary>
        private const int MAX_TREENODES_WHEN_EXPANDED = 40;

        /// <summary>
        /// Resolves the sanitizer from the object factory on every access. Each nested selector has
        /// its own copy of this property, so every name shown in the tree or in a list passes
        /// through SanitizeOutput before it reaches the page.
        /// </summary>
        protected virtual ITextSanitizer TextSanitizer
        {
            get
            {
                return ObjectFactory.Instance.Resolve<ITextSanitizer>();
            }
        }

        /// <summary>
        /// Chooses which IItemSelector Page_Load creates and how PopulateTree builds the tree. On
        /// the first request the host must set it before Page_Load runs. On postbacks it is read
        /// back from ViewState, and the cast fails if it was never stored.
        /// </summary>
        public CatalogItemType SelectType
        {
            get;
            set;
        }

        /// <summary>
        /// When false, Page_Load switches the candidate list to single selection and hides the add
        /// and remove buttons and the chosen list. GetSelectedValues then reads the candidate
        /// list's selected value instead of the chosen list.
        /// </summary>
        public bool MultipleSelect
        {
            get;
            set;
        }

        /// <summary>
        /// Gives the host direct access to the chosen list, which in multi-select mode holds every
        /// picked id whether or not it is highlighted.
        /// </summary>
        public ListBox GetSelectedCatalogItemListBox()
        {
            return SelectedCatalogItemListBox;
        }

        /// <summary>
        /// The strategy for the current request. It is not kept in ViewState, so Page_Load
        /// recreates it from SelectType each time before any click or tree event handler uses it.
        /// </summary>
        private IItemSelector ItemSelectorType { get; set; }

        /// <summary>
        /// Each implementation knows how to fill a list box from the tree's selected node, or from
        /// the selector's own source when it ignores the tree. The second method fills the chosen
        /// list with relations of the product whose id is in the query string.
        /// </summary>
        public interface IItemSelector
        {
            void PopulateCatalogItemsFromSelectedCategory(ListBox listBox);
            void PopulateRelatedProductList();
        }

        private class ProductVariantItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public ProductVariantItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Loads the products in the selected category with one query, then all their variants
            /// with a second batch query. The result is interleaved so each product is followed by
            /// its variants, prefixed with "-- ". Example: products 1 and 2, where product 1 has
            /// variants 11 and 12, give the order 1, --11, --12, 2.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                var repository = ObjectFactory.Instance.Resolve<IRepository<ProductView>>();
                var selectedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
                // Parsed without a null check, so a node must be selected before this runs.
                var selectedItemId = int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value);

                var productsInCatalog = repository.Select(new ProductViewInCategoryQuery(selectedItemId)).ToList();
                var allVariantsFromProductsInCatalog = repository.Select(new ProductViewFromParentProductIdsQuery(productsInCatalog.Select(x => x.ProductId).ToList())).ToList();

                // Only parent products are filtered against the chosen list. A variant is still
                // listed whenever its parent remains, and it drops out when its parent is removed
                // because the loop below only walks the remaining products.
                if (selectedIds.Count != 0)
                {
                    productsInCatalog = productsInCatalog.Where(x => !selectedIds.Contains(x.ProductId)).ToList();
                }

                var products = productsInCatalog.Select(x => new ViewObject { Text = string.Format("{0} - {1}", TextSanitizer.SanitizeOutput(x.Sku), TextSanitizer.SanitizeOutput(x.Name)), Value = x.ProductId })
                                                .ToList();

                var productsAndVariants = new List<ViewObject>();
                foreach (var productViewObject in products)
                {
                    productsAndVariants.Add(productViewObject);
                    productsAndVariants.AddRange(allVariantsFromProductsInCatalog
                                                        .Where(x => x.ParentProductId == productViewObject.Value)
                                                        .Select(x => new ViewObject { Text = string.Format("-- {0} - {1}", TextSanitizer.SanitizeOutput(x.VariantSku), TextSanitizer.SanitizeOutput(x.Name)), Value = x.ProductId }));

                }

                // The list is re-enabled here because DisableList may have disabled it after an
                // earlier tree click on a node that does not apply.
                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.DataSource = productsAndVariants;
                listBox.DataBind();
            }

            public void PopulateRelatedProductList()
            {
                _catalogItemSelector.SelectedCatalogItemListBox.DataSource = ProductRelation.All().Where(x => x.Product.ProductId == QueryString.Common.Id)
                                .Select(x => new ViewObject
                                {
                                    Text = string.Format("{0} - {1}", TextSanitizer.SanitizeOutput(x.Product.Sku), TextSanitizer.SanitizeOutput(x.Product.Name)),
                                    Value = x.Product.ProductId
                                });

                _catalogItemSelector.SelectedCatalogItemListBox.DataBind();
            }
        }

        public class ProductItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public ProductItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Lists every product related to the selected category, except the product whose id is
            /// in the query string. Products already in the chosen list are also left out. No
            /// variants are added.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                var selectedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);


                var productsInCategory = CategoryProductRelation.All().Where(x => x.Category.CategoryId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value)
                                                                                  && x.Product.ProductId != QueryString.Common.Id);
                                                                                 
                if (selectedIds.Count != 0)
                {
                    productsInCategory = productsInCategory.Where(x => !selectedIds.Contains(x.Product.ProductId));
                 }

                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.DataSource = productsInCategory.Select(relation => new ViewObject { Text = string.Format("{0} - {1}", TextSanitizer.SanitizeOutput(relation.Product.Sku), TextSanitizer.SanitizeOutput(relation.Product.Name)), Value = relation.Product.ProductId });
                listBox.DataBind();
            }

            /// <summary>
            /// Fills the chosen list with the related products of the product whose id is in the
            /// query string, using the same "sku - name" text as the candidate list.
            /// </summary>
            public void PopulateRelatedProductList()
            {
                _catalogItemSelector.SelectedCatalogItemListBox.DataSource = ProductRelation.All().Where(x => x.Product.ProductId == QueryString.Common.Id)
                                .Select(x => new ViewObject
                                {
                                    Text = string.Format("{0} - {1}", TextSanitizer.SanitizeOutput(x.RelatedProduct.Sku), TextSanitizer.SanitizeOutput(x.RelatedProduct.Name)),
                                    Value = x.RelatedProduct.ProductId
                                });

                _catalogItemSelector.SelectedCatalogItemListBox.DataBind();
            }
        }

        private class CategoryItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public CategoryItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Here the selected node is a catalog node, so its value is read as a catalog id.
            /// Every category of that catalog is listed, whatever its depth in the category
            /// hierarchy.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                // This selector returns without changing the list when nothing is selected. The
                // other selectors parse the selected node directly.
                if (_catalogItemSelector.SelectorTreeView.SelectedNode == null)
                    return;

                var selectedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
                var productsInCategory = Category.All().Where(x => x.ProductCatalog.ProductCatalogId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value));

                if (selectedIds.Count != 0)
                {
                    productsInCategory = productsInCategory.Where(x => !selectedIds.Contains(x.CategoryId));
                }

                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.DataSource = productsInCategory.Select(x => new ViewObject { Text = TextSanitizer.SanitizeOutput(x.Name), Value = x.CategoryId}).ToList();
                listBox.DataBind();
            }

            public void PopulateRelatedProductList()
            {
            }
        }

        private class ProductCatalogItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public ProductCatalogItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Here the selected node is a catalog-group root node. The catalogs returned by the
            /// security service are filtered in memory to those in that group, and any already in
            /// the chosen list are removed.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                var selecedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);

                var categories = ObjectFactory.Instance.Resolve<ISecurityService>().GetProductCatalogs().AsEnumerable()
                            .Where(x => x.ProductCatalogGroup.ProductCatalogGroupId == int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value));

                if (selecedIds.Count != 0)
                {
                    categories = categories.Where(x => !selecedIds.Contains(x.ProductCatalogId));
                }

                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.DataSource = categories.Select(x => new ViewObject { Text = TextSanitizer.SanitizeOutput(x.Name), Value = x.ProductCatalogId }).ToList();
                listBox.DataBind();
            }

            public void PopulateRelatedProductList()
            {
            }
        }

        private class ProductCatalogGroupItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public ProductCatalogGroupItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Ignores the tree entirely, which matches PopulateTree building no nodes for this
            /// select type. It lists every catalog group the security service returns, minus those
            /// already chosen.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                var selectedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
                var catalogGroups = ObjectFactory.Instance.Resolve<ISecurityService>().GetProductCatalogGroups().AsQueryable();
                if (selectedIds.Count != 0)
                {
                    catalogGroups = catalogGroups.Where(x => !selectedIds.Contains(x.ProductCatalogGroupId));
                }

                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.DataSource = catalogGroups.Select(x => new ViewObject { Text = TextSanitizer.SanitizeOutput(x.Name), Value = x.ProductCatalogGroupId }).ToList();
                listBox.DataBind();
            }


            public void PopulateRelatedProductList()
            {
            }
        }

        public class SellableItemSelector : IItemSelector
        {
            private readonly CatalogItemSelector _catalogItemSelector;

            protected virtual ITextSanitizer TextSanitizer
            {
                get
                {
                    return ObjectFactory.Instance.Resolve<ITextSanitizer>();
                }
            }

            public SellableItemSelector(CatalogItemSelector catalogItemSelector)
            {
                _catalogItemSelector = catalogItemSelector;
            }

            /// <summary>
            /// Works like the product selector, but it also appends each product's variants. A
            /// product that has any variants is marked Disabled, so only the variants themselves
            /// can be picked.
            /// </summary>
            public void PopulateCatalogItemsFromSelectedCategory(ListBox listBox)
            {
                var selectedIds = _catalogItemSelector.GetIdList(_catalogItemSelector.SelectedCatalogItemListBox, false);
                var categoryId = int.Parse(_catalogItemSelector.SelectorTreeView.SelectedNode.Value);
                var productIdFromQueryString = QueryString.Common.Id;
                // The query-string id is copied into a local before the query is built, so the
                // query compares against a plain value.
                var productsInCategory = CategoryProductRelation.All().Where(x => x.Category.CategoryId == categoryId
                                                                            && x.Product.ProductId != productIdFromQueryString);

                if (selectedIds.Count != 0)
                {
                    productsInCategory = productsInCategory.Where(x => !selectedIds.Contains(x.Product.ProductId));
                }

                var products = productsInCategory.Select(relation => new ViewObject
                                                 {
                                                     Text = string.Format("{0} - {1}", TextSanitizer.SanitizeOutput(relation.Product.Sku), TextSanitizer.SanitizeOutput(relation.Product.Name)),
                                                     Value = relation.Product.ProductId
                                                 }).ToList();

                var productsAndVariants = new List<ViewObject>();
                foreach (var productViewObject in products)
                {
                    // One variant query runs per listed product. Any() and the AddRange below each
                    // enumerate it.
                    var variants = Product.All().Where(x => x.ParentProduct.ProductId == productViewObject.Value);
                    if (variants.Any())
                        productViewObject.Disabled = true;

                    productsAndVariants.Add(productViewObject);
                    productsAndVariants.AddRange(variants
                                                        .Select(x => new ViewObject { Text = string.Format("-- {0} - {1}", TextSanitizer.SanitizeOutput(x.VariantSku), TextSanitizer.SanitizeOutput(x.Name)), Value = x.ProductId }));
                }
                // The items are built by hand instead of by data binding, because binding cannot
                // set per-item attributes. Disabled entries are greyed out, and their values are
                // remembered separately.
                var disabledViewItems = new List<ListItem>();
                var disabledValues = new List<string>();
                foreach (var viewObejct in productsAndVariants)
                {
                    var li = new ListItem(viewObejct.Text, viewObejct.Value.ToString());
                    if (viewObejct.Disabled)
                    {
                        li.Attributes.Add("disabled", "disabled");
                        li.Attributes.Add("style", "color:gray;font-style:italic;");
                        disabledValues.Add(viewObejct.Value.ToString());
                    }

                    disabledViewItems.Add(li);
                }
                // ListBox items do not keep their attributes across postbacks, so the disabled
                // values are stored here. Page_Load re-applies the attributes on later requests.
                _catalogItemSelector.ViewState["DisabledProductsList"] = disabledValues.ToArray();

                listBox.Enabled = true;
                listBox.Items.Clear();
                listBox.Items.AddRange(disabledViewItems.ToArray());
                listBox.DataBind();
            }

            public void PopulateRelatedProductList()
            {
            }
        }

        /// <summary>
        /// A row for a list box: display text, integer id, and a flag that only
        /// SellableItemSelector sets.
        /// </summary>
        class ViewObject
        {
            public string Text { get; set; }
            public int Value { get; set; }
            public bool Disabled { get; set; }
        }

        /// <summary>
        /// The order of steps matters. Settings are restored or the control is bound first, then
        /// the strategy is chosen, then single-select adjustments are made. Only after that is the
        /// tree built and the candidate list filled, on the first load only. Postbacks leave the
        /// tree and lists to ViewState.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                SelectType = (CatalogItemType)ViewState["SelectType"];
                MultipleSelect = (bool)ViewState["MultipleSelect"];
            }
            else
            {
                DataBind();
            }

            if (SelectType == CatalogItemType.ProductCatalogGroup)
            {
                ItemSelectorType = new ProductCatalogGroupItemSelector(this);
            }
            else if (SelectType == CatalogItemType.ProductCatalog)
            {
                ItemSelectorType = new ProductCatalogItemSelector(this);
            }
            else if (SelectType == CatalogItemType.Category)
            {
                ItemSelectorType = new CategoryItemSelector(this);
            }
            else if (SelectType == CatalogItemType.Product)
            {
                ItemSelectorType = new ProductItemSelector(this);
            }
            else if (SelectType == CatalogItemType.ProductVariant)
            {
                ItemSelectorType = new ProductVariantItemSelector(this);
            }
            else if (SelectType == CatalogItemType.Sellable)
            {
                ItemSelectorType = new SellableItemSelector(this);
            }
            else
            {
                // Any CatalogItemType value not handled above stops the page here, before the tree
                // is built.
                throw new ArgumentException("SelectType not supported.");
            }

            // In single-select mode the chosen list and its buttons are hidden. The only picking
            // happens in the candidate list.
            if (!MultipleSelect)
            {
                if (CatalogItemsListBox == null)
                    CatalogItemsListBox = new ListBox();

                CatalogItemsListBox.SelectionMode = ListSelectionMode.Single;
                AddRelationsButton.Visible = false;
                RemoveRelationsButton.Visible = false;
                SelectedCatalogItemListBox.Visible = false;
                SelectedItemsLabelPlaceHolder.Visible = false;
            }

            if (!IsPostBack)
            {
                PopulateTree();

                // Highlights the selected node so the user can see which node the candidate list
                // was filled from.
                SelectorTreeView.SelectedNodeStyle.BackColor = System.Drawing.Color.FromArgb(153, 222, 253);

                // These values are stored only after PopulateTree has used them. The postback
                // branch at the top of this method depends on them being present.
                ViewState["SelectType"] = SelectType;
                ViewState["MultipleSelect"] = MultipleSelect;

                // CountNodes counts descendants only, so the root group nodes are left out of the
                // total. Example: one group with 2 catalogs of 3 categories each gives 2 + 6 = 8,
                // which is within the limit, so the tree is expanded.
                if (SelectorTreeView.Nodes.Cast<TreeNode>().Sum(node => CountNodes(node)) <= MAX_TREENODES_WHEN_EXPANDED)
                {
                    SelectorTreeView.ExpandAll();
                }

                ItemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
            }
            else
            {
                // Re-applies the disabled look to the parent products saved by
                // SellableItemSelector. If nothing was saved yet, the method ends here.
                if (SelectType == CatalogItemType.Sellable)
                {
                    var disabledProductsList = ViewState["DisabledProductsList"] as string[];
                    if (disabledProductsList == null)
                        return;

                    foreach (var listBoxItem in CatalogItemsListBox.Items)
                    {
                        var item = listBoxItem as ListItem;
                        if (disabledProductsList.Contains(item.Value))
                        {
                            item.Attributes.Add("disabled", "disabled");
                            item.Attributes.Add("style", "color:gray;font-style:italic;");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves each highlighted candidate into the chosen list. An item whose id is already
        /// chosen is still removed from the candidates but is not added a second time.
        /// </summary>
        protected void AddRelationsButton_Click(object sender, EventArgs e)
        {
            var listItems = GetListItems(CatalogItemsListBox, true);
            var listBoxIds = GetIdList(SelectedCatalogItemListBox, false);

            foreach (ListItem item in listItems)
            {
                CatalogItemsListBox.Items.Remove(item);

                var itemId = int.Parse(item.Value);
                if (!listBoxIds.Contains(itemId))
                {
                    SelectedCatalogItemListBox.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// After the highlighted chosen items are removed, the candidate list is rebuilt from the
        /// selected node. The removed items then show up as candidates again, because each selector
        /// filters against what is still chosen.
        /// </summary>
        protected void RemoveRelationsButton_Click(object sender, EventArgs e)
        {
            var items = GetListItems(SelectedCatalogItemListBox, true);
            foreach (ListItem item in items)
            {
                SelectedCatalogItemListBox.Items.Remove(item);
            }

            ItemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
        }

        /// <summary>
        /// The node depth decides what the click means. Category nodes always refill the
        /// candidates. A catalog node refills them only when categories are being picked, and a
        /// group node only when catalogs are being picked. Any other node shows a disabled "Empty"
        /// list.
        /// </summary>
        protected void SelectorTreeView_OnSelectedNodeChanged(object sender, EventArgs e)
        {
            var type = GetItemTypeFromTreeViewDepth(SelectorTreeView.SelectedNode.Depth);

            if (type == CatalogItemType.Category)
            {
                ItemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
            }
            else if (type == CatalogItemType.ProductCatalog && SelectType == CatalogItemType.Category)
            {
                ItemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
            }
            else if (type == CatalogItemType.ProductCatalogGroup && SelectType == CatalogItemType.ProductCatalog)
            {
                ItemSelectorType.PopulateCatalogItemsFromSelectedCategory(CatalogItemsListBox);
            }
            else
            {
                DisableList(CatalogItemsListBox);
            }
        }

        /// <summary>
        /// The mapping follows the tree that PopulateTree builds: depth 0 is a group, depth 1 is a
        /// catalog, and depth 2 or more is a category at any nesting level.
        /// </summary>
        protected CatalogItemType GetItemTypeFromTreeViewDepth(int depth)
        {
            if (depth == 0)
            {
                return CatalogItemType.ProductCatalogGroup;
            }

            if (depth == 1)
            {
                return CatalogItemType.ProductCatalog;
            }

            return CatalogItemType.Category;
        }

        /// <summary>
        /// Returns the number of descendants of the node, not counting the node itself. For
        /// example, a node with children of 2 and 1 descendants returns 2 + 3 = 5.
        /// </summary>
        protected int CountNodes(TreeNode node)
        {
            return node.ChildNodes.Count + node.ChildNodes.Cast<TreeNode>().Sum(childNode => CountNodes(childNode));
        }

        /// <summary>
        /// Builds one root node per catalog group. For group and catalog selection it stops at the
        /// roots and marks each one selected. For category selection it adds catalog nodes and
        /// marks them selected. For the other select types it adds catalog nodes with their
        /// category hierarchy below them. The catalog-group type gets no nodes at all.
        /// </summary>
        protected void PopulateTree()
        {
            if (SelectType == CatalogItemType.ProductCatalogGroup)
            {
                return;
            }

            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var catalogGroups = securityService.GetProductCatalogGroups();
            var catalogs = securityService.GetProductCatalogs();

            // Every category of every listed catalog is loaded in one query. PopulateCategoryTree
            // then finds each node's children in this list in memory instead of querying per
            // level.
            AllCategories = ObjectFactory.Instance.Resolve<IRepository<CategoryTreeView>>().Select(new AllCategoriesForCatalogsQuery(catalogs.Select(x=> x.ProductCatalogId).ToList())).ToList();

            foreach (var tempCatalogGroup in catalogGroups)
            {
                // Node text is HTML wrapping the sanitized name, and the node value is the group
                // id. The selectors parse that value as an integer.
                var rootNode = new TreeNode("<div class='treeNodeName'>" + TextSanitizer.SanitizeOutput(tempCatalogGroup.Name) + "</div>",
                                            tempCatalogGroup.ProductCatalogGroupId.ToString(),
                                            string.Format("../../images/ui/{0}", Constants.UI.Icons.ProductCatalogGroup));
                SelectorTreeView.Nodes.Add(rootNode);

                // For these types the candidate list is filled from a group id, so the root node
                // is selected and no catalog nodes are needed.
                if (SelectType == CatalogItemType.ProductCatalogGroup || SelectType == CatalogItemType.ProductCatalog)
                {
                    rootNode.Selected = true;
                }
                else
                {
                    foreach (var productCatalog in catalogs.Where(x => x.ProductCatalogGroup == tempCatalogGroup))
                    {
                        if (!securityService.UserCanAccess(productCatalog))
                        {
                            return;
                        }
                        var catalogNode = new TreeNode("<div class='treeNodeName'>" + TextSanitizer.SanitizeOutput(productCatalog.Name) + "</div>",
                            productCatalog.ProductCatalogId.ToString(),
                            string.Format("../../images/ui/{0}", Constants.UI.Icons.ProductCatalog));
                        rootNode.ChildNodes.Add(catalogNode);

                        // Only Category can reach this test, because the group and catalog types
                        // were handled at the root. Selecting the catalog node gives
                        // CategoryItemSelector a catalog id to read on the first load.
                        if (SelectType == CatalogItemType.ProductCatalogGroup || SelectType == CatalogItemType.ProductCatalog || SelectType == CatalogItemType.Category)
                        {
                            if (SelectType == CatalogItemType.Category)
                            {
                                catalogNode.Selected = true;
                            }
                            else
                            {
                                rootNode.Selected = true;
                            }
                        }
                        else
                        {
                            //Omiting all categories with a parent!
                            var categories = AllCategories.Where(x => x.ProductCatalogId == productCatalog.ProductCatalogId && x.ParentCategoryId == null).ToList();
                            // Only root categories are passed here. PopulateCategoryTree adds
                            // their descendants recursively.
                            PopulateCategoryTree(catalogNode, categories);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled by PopulateTree on the first load only, so it is empty on postbacks.
        /// </summary>
        public IList<CategoryTreeView> AllCategories { get; set; }

        /// <summary>
        /// Adds a node for each category under the given node, then recurses with that category's
        /// direct children taken from AllCategories. A category listed under the parent id given in
        /// the query string is selected, and every node starts collapsed.
        /// </summary>
        protected void PopulateCategoryTree(TreeNode currentNode, ICollection<CategoryTreeView> categories)
        {
            foreach (var category in categories)
            {
                var node = new TreeNode("<div class='treeNodeName'>" + TextSanitizer.SanitizeOutput(category.Name) + "</div>",
                                        (category.CategoryId).ToString(),
                                        string.Format("../../images/ui/{0}", Constants.UI.Icons.Category));

                if (category.CategoryId == QueryString.Catalog.ParentCategoryId)
                {
                    ExpandSubTree(node);
                    node.Collapse();
                    node.Selected = true;
                }
                else
                {
                    node.Collapse();
                }

                // When the query string gives no parent category (0), each category node is marked
                // selected as it is created.
                if (QueryString.Catalog.ParentCategoryId == 0)
                {
                    node.Selected = true;
                }

                currentNode.ChildNodes.Add(node);

                PopulateCategoryTree(node, AllCategories.Where(x => x.ParentCategoryId == category.CategoryId).ToList());
            }
        }

        /// <summary>
        /// Walks up the Parent chain and expands each ancestor. It stops at the first node without
        /// a parent, so the node itself is not expanded.
        /// </summary>
        protected void ExpandSubTree(TreeNode node)
        {
            if (node.Parent == null)
            {
                return;
            }

            node.Parent.Expand();
            ExpandSubTree(node.Parent);
        }

        /// <summary>
        /// Clears the candidate list and shows a single disabled "Empty" entry when the clicked
        /// node cannot supply candidates.
        /// </summary>
        private void DisableList(ListBox listBox)
        {
            listBox.Enabled = false;
            listBox.Items.Clear();
            listBox.Items.Add(new ListItem("Empty"));
        }

        /// <summary>
        /// Multi-select returns every id in the chosen list, highlighted or not. Single-select
        /// returns the candidate list's selected value, or an empty list when nothing is selected.
        /// </summary>
        public IList<int> GetSelectedValues()
        {
            IList<int> selectedIds = new List<int>();
            if (MultipleSelect)
            {
                selectedIds = GetIdList(SelectedCatalogItemListBox, false);
            }
            else
            {
                if (!string.IsNullOrEmpty(CatalogItemsListBox.SelectedValue))
                {
                    selectedIds.Add(int.Parse(CatalogItemsListBox.SelectedValue));
                }
            }

            return selectedIds;
        }

        /// <summary>
        /// Item values are parsed as integers. Callers pass lists whose values are ids written by
        /// the selectors.
        /// </summary>
        public IList<int> GetIdList(ListBox listBox, bool onlySelected)
        {
            var itemIds = GetListItems(listBox, onlySelected);
            var items = itemIds.Select(a => a.Value).ToList();

            return items.Select(x => int.Parse(x)).ToList();
        }

        /// <summary>
        /// With onlySelected true, only highlighted items are returned. Otherwise every item is
        /// returned in list order.
        /// </summary>
        protected IList<ListItem> GetListItems(ListBox treeView, bool onlySelected)
        {
            if (onlySelected)
            {
                return treeView.Items.Cast<ListItem>().Where(x => x.Selected == true).ToList();
            }

            return treeView.Items.Cast<ListItem>().ToList();
        }
    }
}
