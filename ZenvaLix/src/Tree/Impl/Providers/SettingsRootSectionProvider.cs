/*
 * Builds the six top-level nodes of the settings tree when asked for the children of "settings",
 * the only node type it supports. The user's culture is read on each call and passed to every
 * builder, so the node names and refresh labels share one culture. Each builder returns a fixed
 * node type. Two of them, "settingsOrders" and "settingsSecurity", are types that
 * SettingsOrdersProvider and SettingsSecurityProvider support.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsRootSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;

        public SettingsRootSectionProvider(IUserService userService)
        {
            _userService = userService;
        }

        public bool Supports(string nodeType)
        {
            return nodeType == "settings";
        }

        /// <summary>
        /// Any other nodeType throws NotSupportedException, and id is not used.
        /// </summary>
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            if (nodeType == "settings")
               return GetSettingsItems();
             
            throw new NotSupportedException(nodeType);
        }

        /// <summary>
        /// The order of this list fixes the order of the six nodes. Search comes last here even
        /// though its builder is declared first.
        /// </summary>
        IList<ITreeNodeContent> GetSettingsItems()
        {
            var cultureInfo = _userService.GetCurrentUserCulture();

            return new List<ITreeNodeContent>
            {
                BuildCatalogItem(cultureInfo),
                BuildOrdersIItem(cultureInfo),
                BuildEmailItem(cultureInfo),
                BuildDefinitionsItem(cultureInfo),
                BuildSecurityItem(cultureInfo),
                BuildSearchItem(cultureInfo)
            };
        }

        /// <summary>
        /// The search node is the only one here with HasChildren set to false and no options. The
        /// other builders do not set HasChildren at all.
        /// </summary>
        private ITreeNodeContent BuildSearchItem(System.Globalization.CultureInfo culture)
        {
            return new TreeNodeContent("settingsSearch", -1)
            {
                Name = GetLocalizedResourceText("search", culture),
                Icon = "magnifier.png",
                HasChildren = false                
            };
        }

        /// <summary>
        /// The catalog, orders, email, definitions and security nodes each carry a single refresh
        /// option. Its label key is the name key with "refresh_" in front.
        /// </summary>
        TreeNodeContent BuildCatalogItem(System.Globalization.CultureInfo culture)
        {
            return new TreeNodeContent("settingsCatalog", -1)
            {
                Name = GetLocalizedResourceText("menu_settings_catalog_root", culture),
                Icon = "box.png",
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_catalog_root", culture) }
                },
            };
        }
        /// <summary>
        /// "settingsOrders" is a type that SettingsOrdersProvider supports; there it expands to the
        /// five order categories.
        /// </summary>
        TreeNodeContent BuildOrdersIItem(System.Globalization.CultureInfo culture)
        {
            return new TreeNodeContent("settingsOrders", -2)
            {
                Name = GetLocalizedResourceText("menu_settings_orders_root", culture),
                Icon = "documents-stack.png"
                ,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_orders_root", culture) }
                },
            };
        }

        TreeNodeContent BuildEmailItem(System.Globalization.CultureInfo culture)
        {
            return new TreeNodeContent("settingsEmail", -3)
            {
                Name = GetLocalizedResourceText("menu_settings_email_root", culture),
                Icon = "mails-stack.png"
                ,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_email_root", culture) }
                },
            };
        }

        TreeNodeContent BuildDefinitionsItem(System.Globalization.CultureInfo culture)
        {
            return new TreeNodeContent("settingsDefinitions", -4)
            {
                Name = GetLocalizedResourceText("menu_settings_definition_root", culture),
                Icon = "maps-stack.png"
                ,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_definition_root", culture) }
                },
            };
        }

        TreeNodeContent BuildSecurityItem(System.Globalization.CultureInfo culture)
        {
            // "settingsSecurity" is a type that SettingsSecurityProvider supports; there it
            // expands to the users and groups nodes.
            return new TreeNodeContent("settingsSecurity", -5)
            {
                Name = GetLocalizedResourceText("menu_settings_security_root", culture),
                Icon = "lock.png"
                ,
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_menu_settings_security_root", culture) }
                },
            };
        }
    }
}
