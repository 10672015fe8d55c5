/*
 * Adds the top-level settings node under the tree root, but only for users holding the settings
 * role; everyone else gets no child. The node is labelled in the current user culture, does not
 * load its children automatically and carries a refresh option. Any node type other than root
 * throws NotSupportedException.
 */
using System.Collections.Generic;
using ZenvaLix.Security;
using System;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsRootSectionsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;

        public SettingsRootSectionsProvider(IUserService userService, ISecurityService securityService)
        {
            _userService = userService;
            _securityService = securityService;
        }

        public bool Supports(string nodeType)
        {
            return nodeType == "root";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if(nodeType == "root")
                return BuildRootNodeItems();

            throw new NotSupportedException();
        }
        
        private IList<ITreeNodeContent> BuildRootNodeItems()
        {
            // Without the role, the root gets an empty list rather than a dimmed or disabled node.
            if (!_securityService.UserHasSettingsRole())
                return new List<ITreeNodeContent>();

            var cultureInfo = _userService.GetCurrentUserCulture();

            // The settings node uses the fixed id -5, unlike the database ids used by the entity
            // nodes elsewhere.
            var settingsNode = new TreeNodeContent("settings", -5)
            {
                Name = GetLocalizedResourceText("menu_settings_root", cultureInfo),
                AutoLoad = false,
                HasChildren = _securityService.UserHasSettingsRole(),
                Icon = "gear.png",
                DimNode = false
            };

            settingsNode.Options.Add(new TreeNodeOptionRefresh
            {
                DisplayName = GetLocalizedResourceText("refresh_menu_settings_root", cultureInfo)
            });

            return new List<ITreeNodeContent>
            {
                settingsNode
            };
        }
    }
}
