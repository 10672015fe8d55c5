/*
 * Builds the tree node for each product category, with a context menu. The menu has create,
 * delete, sort categories, sort products and refresh, with separators between them. All of it is
 * built in the one override that the base catalog provider calls for each category.
 */
namespace ZenvaLix.Umbraco7.Providers {
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.EntitiesV2.Queries.Catalog;
    using ZenvaLix.Security;
    using ZenvaLix.Tree;
    using ZenvaLix.Tree.Impl;
    using ZenvaLix.Tree.Impl.Providers;

    /// <summary>
    /// Catalog tree provider that builds the context menu for category nodes.
    /// </summary>
    public class UmbracoCatalogSectionProvider : CatalogSectionProvider {
        /// <summary>
        /// Every argument goes to the base class unchanged. The last flag is read back as
        /// ConsiderProductsAsChildren when deciding whether a node can expand.
        /// </summary>
        public UmbracoCatalogSectionProvider(IUserService userService, ISecurityService securityService, IRepository<CategoryTreeView> categoryTreeViewRepository, bool considerProductsAsChildren) : base(userService, securityService, categoryTreeViewRepository, considerProductsAsChildren) {

        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, HasChildren is true when there are
        /// subcategories, or when there are products and the flag is set. For example, a category
        /// with no subcategories but with products gives false when the flag is false and true when
        /// it is true.
        /// </summary>
        protected override ITreeNodeContent BuildCategoryNodeContent(CategoryTreeView category) {
            // The node type "productCategory" and the OptionType strings identify actions handled
            // by the tree; changing them breaks those actions.
            return new TreeNodeContent("productCategory", category.CategoryId) {
                Name = category.Name,
                ItemGuid = category.Guid,
                Icon = "category",
                HasChildren = category.HasChildren || ConsiderProductsAsChildren && category.HasProducts,
                Options = {
                    new TreeNodeOption {
                        // Labels are localized to the current user's culture; the "Sort products"
                        // label is fixed text.
                        DisplayName = GetLocalizedResourceText("create_category", UserCulture),
                        OptionType = "create"
                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOption {
                        DisplayName = GetLocalizedResourceText("delete_category", UserCulture),
                        OptionType = "deleteproductcategory"
                    },
                        new TreeNodeOptionSeperator(),
                    new TreeNodeOption {
                        DisplayName = GetLocalizedResourceText("sort_categories", UserCulture),
                        OptionType = "sortchildcategories"
                    },
                    new TreeNodeOption {
                        OptionType = "sortproducts",
                        DisplayName = "Sort products"
                    },
                    new TreeNodeOptionSeperator(),
                    new TreeNodeOptionRefresh {
                        DisplayName = GetLocalizedResourceText("refresh_category", UserCulture),
                    }
                }
            };
        }
    }
}
