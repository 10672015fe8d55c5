/*
 * Builds the tree-node content for a product category in the catalog tree, with a context menu of
 * create, delete, sort and refresh options. The constructor passes all of its dependencies and the
 * products-as-children flag to the base provider. The override turns one CategoryTreeView into a
 * TreeNodeContent of node type "productCategory", keyed by the category id. Whether that node can
 * expand depends on the flag given at construction.
 */
using System;
using System.Web;
using ZenvaLix.Tree.Impl.Providers;
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Umbraco7.Providers
{
    using ZenvaLix.EntitiesV2.Queries.Catalog;
    using ZenvaLix.EntitiesV2.Queries.Catalog.Tree;
    using ZenvaLix.Security;
    using ZenvaLix.Tree;
    using ZenvaLix.Tree.Impl;

    public class UmbracoCatalogSectionProvider : CatalogSectionProvider
    {
        public UmbracoCatalogSectionProvider(IUserService userService, ISecurityService securityService, IRepository<CategoryTreeView> categoryTreeViewRepository, bool considerProductsAsChildren) : base(userService, securityService, categoryTreeViewRepository, considerProductsAsChildren)
        {
        }

        /// <summary>
        /// This runs once for each category node. Most menu labels come from
        /// GetLocalizedResourceText, so they are resolved for UserCulture.
        /// </summary>
        protected override ITreeNodeContent BuildCategoryNodeContent(CategoryTreeView category)
        {
            // A node shows as expandable when it has subcategories, or, with
            // ConsiderProductsAsChildren set, when it holds products. For example, HasChildren
            // false and HasProducts true gives true only when the flag is on.
            return new TreeNodeContent("productCategory", category.CategoryId)
            {
                Name = category.Name,
                ItemGuid = category.Guid,
                Icon = "report.png",
                HasChildren = category.HasChildren || (ConsiderProductsAsChildren && category.HasProducts),
                Options =
                                {
                                    new TreeNodeOption
                                    { 
                                        // The menu order is create, separator, delete, separator,
                                        // sort categories, sort products, separator, refresh. Each
                                        // OptionType string is the action key for its entry, and
                                        // the "Sort products" label is a fixed English text rather
                                        // than a resource lookup.
                                        DisplayName = GetLocalizedResourceText("create_category", UserCulture), 
                                        OptionType = "create" 
                                    },
                                    new TreeNodeOptionSeperator(),
                                    new TreeNodeOption
                                    { 
                                        DisplayName = GetLocalizedResourceText("delete_category", UserCulture), 
                                        OptionType = "deleteproductcategory"
                                    },
                                    new TreeNodeOptionSeperator(),
                                    new TreeNodeOption
                                    { 
                                        DisplayName = GetLocalizedResourceText("sort_categories", UserCulture), 
                                        OptionType = "sortchildcategories"
                                    },
                                    new TreeNodeOption
                                    {
                                        OptionType = "sortproducts",
                                        DisplayName = "Sort products"
                                    },
                                    new TreeNodeOptionSeperator(),
                                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_category", UserCulture) }
                                }
            };
        }
    }
}
