/*
 * Adds one catalogs entry under the tree's root. The entry has no children, opens the catalogs
 * page, and has a name localized to the current user's culture.
 */
namespace ZenvaLix.Tree.Impl.Providers
{
    using System.Collections.Generic;
    using Infrastructure;
    using Infrastructure.Components.Windsor;
    using Security;
    using System;

    public class CatalogsSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        /// <summary>
        /// Must be set before BuildCatalogsRootNode runs, because that method reads the current
        /// user's culture from it.
        /// </summary>
        [Mandatory]
        public IUserService UserService { get; set; }

        public virtual IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if(nodeType == "root")
            {
                return BuildCatalogsRootNode();
            }

            // Any node type other than root is rejected with NotSupportedException, matching what
            // Supports reports.
            throw new NotSupportedException(nodeType);
        }

        public virtual bool Supports(string nodeType)
        {
            return nodeType == "root";
        }

        protected virtual IList<ITreeNodeContent> BuildCatalogsRootNode()
        {
            var culture = UserService.GetCurrentUserCulture();
            return new List<ITreeNodeContent>()
                    {
                            new TreeNodeContent(nodeType: "CatalogFoundation", id: -6)
                                {
                                    Name = GetLocalizedResourceText("menu_catalogs_root", culture),
                                    Icon = "box.png",
                                    Action = "/Vue/catalogs.html",
                                    HasChildren = false
                                }
                    };
        }
    }
}
