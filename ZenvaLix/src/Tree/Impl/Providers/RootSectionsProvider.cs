using System;
using System.Collections.Generic;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Tree;

namespace ZenvaLix.Tree.Impl.Providers
{
    /// <summary>
    /// Builds the children of the tree's "root" node, which is a single settings node; its display
    /// text comes from the inherited GetLocalizedResourceText.
    /// </summary>
    internal class RootSectionsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;

        public RootSectionsProvider(IUserService userService, ISecurityService securityService)
        {
            _userService = userService;
            _securityService = securityService;
        }

        /// <summary>
        /// Only "root" is accepted here, and GetChildren throws for any other type, so callers
        /// should check Supports first.
        /// </summary>
        public bool Supports(string nodeType)
        {
            return nodeType == "root";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "root":
                    return BuildRootNodeItems();
                
                default:
                    throw new NotSupportedException();
            }
        }

        private IList<ITreeNodeContent> BuildRootNodeItems()
        {
            return new List<ITreeNodeContent>
                {
                    BuildSettingsNode()
                };
        }

        private TreeNodeContent BuildSettingsNode()
        {
            // The culture is read once so the node name and its refresh label use the same
            // language.
            var userCulture = _userService.GetCurrentUserCulture();
            // HasChildren and DimNode both come from UserHasSettingsRole, which is called twice:
            // without the role, HasChildren is false and DimNode is true, giving a dimmed node
            // that cannot expand.
            var settingsNode = new TreeNodeContent("settings", -5)
                {
                    Name = GetLocalizedResourceText("menu_settings_root", userCulture),
                    AutoLoad = false,
                    HasChildren = _securityService.UserHasSettingsRole(),
                    Icon = "gear.png",
                    DimNode = !_securityService.UserHasSettingsRole()
                };

            // The refresh option is added whether or not the user has the settings role.
            settingsNode.Options.Add(new TreeNodeOptionRefresh
                {
                    DisplayName = GetLocalizedResourceText("refresh_menu_settings_root", userCulture)
                });
            
            return settingsNode;
        }
    }
}
