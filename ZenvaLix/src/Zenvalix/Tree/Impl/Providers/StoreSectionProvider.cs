/*
 * Builds the store section of a tree: the root yields a single catalog node, and that catalog node
 * yields one node per product catalog group the security service returns. The security service
 * decides whether the root shows anything and which create and delete options each node carries.
 * Node names and option labels are localized with the culture the user service reports. That
 * culture is fetched in the constructor and cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class StoreSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Held per instance, so each instance keeps the culture of the user it was built for.
        /// </summary>
        private CultureInfo _userCulture = null;

        /// <summary>
        /// Returns the cached culture and fetches again only while it is still null, so a null from
        /// the user service is retried on every access.
        /// </summary>
        protected CultureInfo UserCulture
        {
            get
            {
                if (_userCulture == null)
                {
                    _userCulture = _userService.GetCurrentUserCulture();
                }

                return _userCulture;
            }
        }

        public StoreSectionProvider(IUserService userService, ISecurityService securityService)
        {
            _userService = userService;
            _securityService = securityService;
            // The lazy check in UserCulture only matters if this call returned null.
            _userCulture = _userService.GetCurrentUserCulture();
        }
        
        /// <summary>
        /// Six types are accepted here, but GetChildren builds children only for root and catalog
        /// and throws NotSupportedException for the other four.
        /// </summary>
        public bool Supports(string nodeType)
        {
            return nodeType == "root"
                   || nodeType == "catalog"
                   || nodeType == "productCatalogGroup"
                   || nodeType == "productCatalog"
                   || nodeType == "productCategory"
                   || nodeType == "category";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "root":
                    return BuildCatalogRootNode();

                case "catalog":
                    return BuildCatalogItems();

                default:
                    throw new NotSupportedException(nodeType);
            }
        }

        private IList<ITreeNodeContent> BuildCatalogRootNode()
        {
            // The root comes back empty only when the user can neither create a group nor see any
            // group; either condition alone is enough to show the store node.
            if (!_securityService.CanCreateProductCatalogGroup() &&
                !_securityService.GetProductCatalogGroups().Any())
            {
                return new List<ITreeNodeContent>();
            }

            return new List<ITreeNodeContent> {BuildStoreNode()};
        }
        
        private TreeNodeContent BuildStoreNode()
        {
            // The node name uses the culture fetched now and its option labels the instance's
            // UserCulture, both the current user's.
            var userCulture = _userService.GetCurrentUserCulture();

            // The fixed GUID gives the store node the same ItemGuid every time it is built.
            var treeNodeContent = new TreeNodeContent("catalog", -1)
            {
                Name = GetLocalizedResourceText("menu_productcatalog_root", userCulture),
                Icon = "stores",
                ItemGuid = new Guid("{397E6405-9617-46A6-BD0E-AF4E52A2AF1F}")
            };

            if (_securityService.CanCreateProductCatalogGroup())
            {
                treeNodeContent.Options.Add(new TreeNodeOption
                {
                    DisplayName = GetLocalizedResourceText("create_productcataloggroup", UserCulture),
                    OptionType = "createproductcataloggroup"
                });

                // The separator is added only together with the create option, so it always sits
                // between create and refresh.
                treeNodeContent.Options.Add(new TreeNodeOptionSeperator());
            }

            // Refresh is added unconditionally, so the store node always has at least one option.
            treeNodeContent.Options.Add(new TreeNodeOptionRefresh
            {
                DisplayName = GetLocalizedResourceText("refresh_productcataloggroup", UserCulture)
            });

            return treeNodeContent;
        }

        private IList<ITreeNodeContent> BuildCatalogItems()
        {
            var list = _securityService.GetProductCatalogGroups();

            IList<ITreeNodeContent> @catalogRootItems = new List<ITreeNodeContent>();

            // Groups keep the order in which the security service returns them, and an empty
            // result gives an empty list.
            list.ToList().ForEach(x => { catalogRootItems.Add(BuildCatalogGroupNode(x)); });

            return @catalogRootItems;
        }

        private TreeNodeContent BuildCatalogGroupNode(ProductCatalogGroup x)
        {
            // Each group node takes its numeric id from ProductCatalogGroupId and reports no
            // children.
            var treeNodeContent = new TreeNodeContent("productCatalogGroup", x.ProductCatalogGroupId)
            {
                Name = x.Name,
                ItemGuid = x.Guid,
                Icon = "store",
                HasChildren = false
            };

            // This permission check does not take the group as input, so the delete option is
            // added to every group node or to none of them.
            if (_securityService.CanDeleteProductCatalogGroup())
            {
                treeNodeContent.Options.Add(new TreeNodeOption
                {
                    DisplayName = GetLocalizedResourceText("delete_productcataloggroup", UserCulture),
                    OptionType = "deleteproductcataloggroup"
                });
            }

            return treeNodeContent;
        }
    }
}
