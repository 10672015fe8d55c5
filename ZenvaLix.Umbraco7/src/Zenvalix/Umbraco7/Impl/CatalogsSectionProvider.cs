/*
 * Supplies the backend tree nodes for the catalogs, products, marketing and stores sections, each
 * by overriding one hook of a shared provider base. Every override returns a list with a single
 * leaf node. The node opens a page of the /Vue single-page app, chooses its view by the URL
 * fragment, and is labelled in the current user's culture. Only the marketing provider checks
 * access first; it returns an empty list when the user has marketing access to no product catalog
 * group.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Impl
{
    using ZenvaLix.Tree.Impl;
    using ZenvaLix.Tree.Impl.Providers;
    using ZenvaLix.Security.Marketing;

    public class CatalogsSectionProvider : ZenvaLix.Tree.Impl.Providers.CatalogsSectionProvider
    {
        protected override IList<ITreeNodeContent> BuildCatalogsRootNode()
        {
            var culture = UserService.GetCurrentUserCulture();

            return new List<ITreeNodeContent> 
            { 
                new TreeNodeContent("CatalogFoundation", -6)
                {
                    // The label is looked up by resource key in the user's culture, and a missing
                    // text becomes an empty string here rather than null.
                    Name = GetLocalizedResourceText("menu_catalogs_root", culture) ?? "",
                    Icon = "settings-catalog",
                    Action = $"/Vue/index.html?unique={Guid.NewGuid()}#catalogs",
                    HasChildren = false
                } 
            };
        }
    }

    public class ProductsSectionProvider : ZenvaLix.Tree.Impl.Providers.ProductsSectionProvider
    {
        /// <summary>
        /// Ignores nodeType and id, so whatever node is expanded, the same single products entry
        /// comes back.
        /// </summary>
        public override IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            var culture = UserService.GetCurrentUserCulture();

            return new List<ITreeNodeContent>
            {
                new TreeNodeContent("CatalogFoundation", -7)
                {
                    Name = GetLocalizedResourceText("menu_products_root", culture),
                    Icon = "settings-products",
                    Action =  $"/Vue/index.html?unique={Guid.NewGuid()}#products",
                    HasChildren = false
                }
            };
        }
    }

    public class PromotionsSectionProvider : ZenvaLix.Tree.Impl.Providers.PromotionsSectionProvider
    {
        /// <summary>
        /// Both services go to the base, which exposes them as the _securityService and
        /// _userService fields read below.
        /// </summary>
        public PromotionsSectionProvider(ZenvaLix.Security.IUserService userService, ZenvaLix.Security.ISecurityService securityService) : base(userService, securityService) { }

        public override IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            // Checked before anything is built, so a user without marketing rights sees no entry;
            // the result is then an empty list, not null.
            if (!_securityService.HasMarketingAccessForAnyProductCatalogGroup())
            {
                return new List<ITreeNodeContent>();
            }

            var culture = _userService.GetCurrentUserCulture();

            return new List<ITreeNodeContent>
            {
                new TreeNodeContent("CatalogFoundation", -2)
                {
                    Name = GetLocalizedResourceText("menu_marketing_root", culture),
                    Icon = "marketing",
                    Action = $"/Vue/index.html?unique={Guid.NewGuid()}#campaigns",
                    HasChildren = false
                }
            };
        }
    }

    public class StoresSectionProvider : ZenvaLix.Tree.Impl.Providers.CatalogsSectionProvider
    {
        /// <summary>
        /// Overrides the same catalogs root hook but returns a stores entry whose Action ends in
        /// #stores.
        /// </summary>
        protected override IList<ITreeNodeContent> BuildCatalogsRootNode()
        {
            var culture = UserService.GetCurrentUserCulture();

            return new List<ITreeNodeContent> {
                new TreeNodeContent("CatalogFoundation", -6)
                {
                    Name = GetLocalizedResourceText("menu_stores_root", culture),
                    Icon = "stores",
                    Action = $"/Vue/index.html?unique={ Guid.NewGuid() }#stores",
                    HasChildren = false
                }
            };
        }
    }
}
