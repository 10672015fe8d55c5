/*
 * Adds the Apps node under the tree's root. GetChildren returns one localized node that opens the
 * installed apps page, but only when the tree service registered as TreeServiceShell reports at
 * least one child for that same node; otherwise it returns an empty list.
 */
namespace ZenvaLix.Tree.Impl.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infrastructure.Components.Windsor;
    using Security;
    using Infrastructure;

    public class AppsRootSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;

        public AppsRootSectionProvider(IUserService userService)
        {
            _userService = userService;
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if (!AppsNodeHasChildren())
            {
                return new List<ITreeNodeContent>();
            }

            var culture = _userService.GetCurrentUserCulture();
            return new ITreeNodeContent[]
                {
                       new TreeNodeContent(nodeType: "apps", id: -6)
                           {
                               Name = GetLocalizedResourceText("Apps", culture),
                               HasChildren = true,
                               Icon = "appsIcon.png",
                               Action = "/Settings/Apps/InstalledAppsPage.aspx"
                           }
                   };
        }

        /// <summary>
        /// Queries the shell with the same node type and id as the node built above, with the id as
        /// a string, so the Apps node is hidden when nothing would appear under it.
        /// </summary>
        private bool AppsNodeHasChildren()
        {
            return ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceShell").GetChildren("apps", "-6").Any();
        }

        public bool Supports(string nodeType)
        {
            return nodeType == "root";
        }
    }
}
