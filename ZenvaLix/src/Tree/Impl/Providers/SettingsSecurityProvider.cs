/*
 * Supplies the security branch of the settings tree. "settingsSecurity" expands to two fixed
 * nodes, users and groups, and each of those expands to one leaf node per entry the security
 * service returns. Supports and GetChildren accept the same three node types. Label culture is
 * read lazily through UserCulture the first time a label is needed, then reused by this instance.
 */
using System;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using System.Collections.Generic;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsSecurityProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        readonly ISecurityService _securityService;
        IUserService _userService;

        /// <summary>
        /// Held per instance, so each instance keeps the culture of the user it first resolved.
        /// </summary>
        CultureInfo _userCulture;
        /// <summary>
        /// Fetches the culture on first use and caches it. A null from GetCurrentUserCulture is not
        /// cached, so the service is asked again on the next read.
        /// </summary>
        private CultureInfo UserCulture
        {
            get
            {
                if (_userCulture == null)
                    _userCulture = _userService.GetCurrentUserCulture();

                return _userCulture;
            }
        }

        public SettingsSecurityProvider(ISecurityService securityService, IUserService userService)
        {
            _securityService = securityService;
            _userService = userService;
        }

        public bool Supports(string nodeType)
        {
            if (nodeType == "settingsSecurityUsers")
                return true;

            if (nodeType == "settingsSecurityUserGroups")
                return true;

            return (nodeType == "settingsSecurity");
        }

        /// <summary>
        /// id is not used. Unknown types throw NotSupportedException.
        /// </summary>
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settingsSecurity":
                    return GetSettingsSecurityItems();
                case "settingsSecurityUsers":
                    return GetSettingsSecurityUsers();
                case "settingsSecurityUserGroups":
                    return GetSettingsSecurityUserGroups();
                default:
                    throw new NotSupportedException(nodeType);
            }
        }

        /// <summary>
        /// Groups are keyed and named by ExternalId and kept in the order the service returns them.
        /// No sorting or filtering is applied.
        /// </summary>
        IList<ITreeNodeContent> GetSettingsSecurityUserGroups()
        {
            var userGroups = _securityService.GetUserGroups();
            return userGroups.Select(x => new TreeNodeContent("settingsSecurityUserGroup", x.ExternalId)
            {
                Name = x.ExternalId,
                Icon = "users4.png",
                HasChildren = false
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Users are keyed by ExternalId but shown by UserName, in the order the service returns
        /// them.
        /// </summary>
        IList<ITreeNodeContent> GetSettingsSecurityUsers()
        {
            var users = _securityService.GetUsers();
            return users.Select(x => new TreeNodeContent("settingsSecurityUser", x.ExternalId)
            {
                Name = x.UserName,
                Icon = "user.png",
                HasChildren = false
            }).ToList<ITreeNodeContent>();
        }

        /// <summary>
        /// Both nodes report HasChildren true without checking whether any users or groups exist,
        /// so expanding either one can yield an empty list.
        /// </summary>
        private IList<ITreeNodeContent> GetSettingsSecurityItems()
        {
            var usersItem = new TreeNodeContent("settingsSecurityUsers", -1)
            {
                Name = GetLocalizedResourceText("menu_settings_usersecurity_root", UserCulture),
                Icon = "lockUser.png",
                HasChildren = true,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_usersecurity_root", UserCulture) }
                },
            };

            var groupsItem = new TreeNodeContent("settingsSecurityUserGroups", -2)
            {
                Name = GetLocalizedResourceText("menu_settings_groupsecurity_root", UserCulture),
                Icon = "lockGroup.png",
                HasChildren = true,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_groupsecurity_root", UserCulture) }
                },
            };

            return new List<ITreeNodeContent> { usersItem, groupsItem };
        }
    }
}
