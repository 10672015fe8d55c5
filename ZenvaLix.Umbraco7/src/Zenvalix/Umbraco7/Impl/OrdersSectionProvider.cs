/*
 * Returns the one root node of the orders section, but only for users with marketing access to any
 * product catalog group; its label uses the current user's culture and its action opens the Vue
 * page at the orders route.
 */
namespace ZenvaLix.Umbraco7.Impl
{
    using System.Collections.Generic;
    using ZenvaLix.Security;
    using ZenvaLix.Tree;
    using ZenvaLix.Tree.Impl;
    using ZenvaLix.Security.Marketing;
    using Providers = ZenvaLix.Tree.Impl.Providers;
    using System;

    public class OrdersSectionProvider : Providers.OrdersSectionProvider
    {
        public OrdersSectionProvider(IUserService userService, ISecurityService securityService) : base(userService, securityService)
        {
        }

        public override IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            // Without that access an empty list is returned, so the section shows no nodes.
            if (!_securityService.HasMarketingAccessForAnyProductCatalogGroup())
            {
                return new List<ITreeNodeContent>();
            }

            var currentUserLanguage = _userService.GetCurrentUserCulture();
            return new List<ITreeNodeContent>()
                {
                    new TreeNodeContent("CatalogFoundation", -1)
                    {
                        Name = GetLocalizedResourceText("menu_orders_root",currentUserLanguage),
                        Icon = "orders",
                        Action = String.Format("/Vue/index.html?unique={0}#orders", Guid.NewGuid()),
                        HasChildren = false 
                    }
                };
        }
    }
}
