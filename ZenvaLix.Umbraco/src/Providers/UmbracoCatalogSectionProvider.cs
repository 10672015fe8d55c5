/*
 * Builds each catalog category as a "productCategory" tree node keyed by its category id, with a
 * fixed context menu of create, delete, sort and refresh options. The override fills in name,
 * guid, icon and whether the node can expand. Menu labels come from the base class's localized
 * resource lookup in the user's culture, except the product-sort label.
 */
using System;
using ZenvaLix.Catalog;
using ZenvaLix.Runtime;
using ZenvaLix.Tree;
using ZenvaLix.Tree.Impl;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Factories;
using umbraco.BusinessLogic;
using ZenvaLix.Security;
using ZenvaLix.Tree.Impl.Providers;

namespace ZenvaLix.Umbraco.Providers
{
    /// <summary>
    /// Catalog tree provider that shapes each category node for the back office tree, including its
    /// context menu options.
    /// </summary>
    public class UmbracoCatalogSectionProvider : CatalogSectionProvider
    {
        /// <summary>
        /// All arguments go straight to the base constructor; this class keeps no state of its own.
        /// </summary>
        public UmbracoCatalogSectionProvider(IUserService userService,
                                        ISecurityService securityService,
                                        IRepository<CategoryTreeView> categoryTreeViewRepository,
                                        bool considerProductsAsChildren)
                                        : base(userService, securityService, categoryTreeViewRepository, considerProductsAsChildren)
        {
            
        }

        /// <summary>
        /// The menu options are added in display order; separators sit between groups, so
        /// reordering the Add calls changes the menu layout.
        /// </summary>
        protected override ITreeNodeContent BuildCategoryNodeContent(CategoryTreeView category)
        {
            // A node can expand if it has subcategories, or if products count as children and it
            // holds products. For example, a category with no subcategories but with products
            // expands only when ConsiderProductsAsChildren is true.
            var treeNode = new TreeNodeContent("productCategory", category.CategoryId)
                               {
                                   Name = category.Name,
                                   ItemGuid = category.Guid,
                                   Icon = "report.png",
                                   HasChildren = category.HasChildren || (ConsiderProductsAsChildren && category.HasProducts)
                               };


            // The OptionType string identifies the action, while DisplayName is only the visible
            // label.
            treeNode.Options.Add(new TreeNodeOption()
                                     {
                                         DisplayName = GetLocalizedResourceText("create_category", UserCulture),
                                         OptionType = "create"
                                     });

            // The separator keeps create apart from the destructive delete option below it.
            treeNode.Options.Add(new TreeNodeOptionSeperator());

            treeNode.Options.Add(new TreeNodeOption()
                                     {
                                         DisplayName =
                                             GetLocalizedResourceText("delete_category", UserCulture),
                                         OptionType = "deleteproductcategory"
                                     });

            treeNode.Options.Add(new TreeNodeOptionSeperator());

            // The category sort and the product sort form one group, with no separator between
            // them.
            treeNode.Options.Add(new TreeNodeOption()
                                     {
                                         DisplayName =
                                             GetLocalizedResourceText("sort_categories", UserCulture),
                                         OptionType = "sortchildcategories"
                                     });


            // This label is literal text rather than a localized resource, so it shows the same in
            // every user culture.
            treeNode.Options.Add(new TreeNodeOption()
                {
                    OptionType = "sortproducts",
                    DisplayName = "Sort products"
                });

            // The last separator sets refresh apart as its own group at the bottom of the menu.
            treeNode.Options.Add(new TreeNodeOptionSeperator());

            // The refresh option sets only its label here, with no OptionType.
            treeNode.Options.Add(new TreeNodeOptionRefresh()
                                     {
                                         DisplayName =
                                             GetLocalizedResourceText("refresh_category", UserCulture)
                                     });

            // Each call builds a fresh node with its own options list, so nodes never share menu
            // entries.
            return treeNode;
        }

    }
}
