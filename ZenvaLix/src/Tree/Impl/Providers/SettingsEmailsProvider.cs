/*
 * Builds the email branch of the settings tree. The root expands to a profiles group and an
 * email-types group. The profiles group lists non-deleted profiles by name, and each profile lists
 * every non-deleted email type as a leaf that carries the profile's id. The types group lists the
 * same email types as standalone leaves with a delete option. GetChildren picks the builder by
 * node type and throws NotSupportedException for anything not handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
    internal class SettingsEmailsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        /// <summary>
        /// Read once in the constructor and used for every option label. The group names use the
        /// culture read again in GetSettingsEmailItems.
        /// </summary>
        private readonly System.Globalization.CultureInfo _cultureInfo;
        public SettingsEmailsProvider(IUserService userService)
        {
            _userService = userService;
            _cultureInfo = _userService.GetCurrentUserCulture();
        }

        public bool Supports(string nodeType)
        {
            return nodeType == "settingsEmail"
                   || nodeType == "settingsEmailProfiles"
                   || nodeType == "settingsEmailProfile"
                   || nodeType == "settingsEmailTypes";
        }

        /// <summary>
        /// Only "settingsEmailProfile" parses the id, as an EmailProfileId, and a non-numeric id
        /// there makes int.Parse throw. The other cases ignore it.
        /// </summary>
        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settingsEmail": return GetSettingsEmailItems();
                case "settingsEmailProfiles": return GetSettingsEmailProfilesItems();
                case "settingsEmailProfile": return GetSettingsEmailProfileItems(int.Parse(id));
                case "settingsEmailTypes": return GetSettingsEmailTypes();
            }
            throw new NotSupportedException(nodeType);
        }

        /// <summary>
        /// Always two children in this order: profiles, then email types.
        /// </summary>
        private IList<ITreeNodeContent> GetSettingsEmailItems()
        {
            System.Globalization.CultureInfo culture = _userService.GetCurrentUserCulture();

            var children = new List<ITreeNodeContent>();

            children.Add(BuildSettingsEmailProfilesItem(culture));
            children.Add(BuildSettingsEmailTypesItem(culture));

            return children;
        }

        TreeNodeContent BuildSettingsEmailTypesItem(System.Globalization.CultureInfo culture)
        {
            // The types group uses id -2 and the profiles group -1. Neither id is ever parsed,
            // since both groups are expanded by node type alone. HasChildren checks
            // EmailType.All(), while the list takes only non-deleted types.
            var treeNodeContent = new TreeNodeContent("settingsEmailTypes", -2)
            {
                Name = GetLocalizedResourceText("menu_settings_email_types", culture),
                Icon = "mails.png",
                HasChildren = EmailType.All().Any(),
                Options = new List<ITreeNodeOption> {
                            new TreeNodeOption
                            {
                                OptionType = "createemailtype",
                                DisplayName = GetLocalizedResourceText("create_emailtype", _cultureInfo)
                            }, 
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_emailtype", _cultureInfo) }
                        }
            };
            return treeNodeContent;
        }

        TreeNodeContent BuildSettingsEmailProfilesItem(System.Globalization.CultureInfo culture)
        {
            var treeNodeContent = new TreeNodeContent("settingsEmailProfiles", -1)
            {
                Name = GetLocalizedResourceText("menu_settings_email_profiles", culture),
                Icon = "mail-open-table.png",
                HasChildren = EmailProfile.All().Any(),
                Options = new List<ITreeNodeOption> { 
                            new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("create_emailprofile", _cultureInfo),
                                OptionType = "createemailprofile"
                            }, 
                            new TreeNodeOptionSeperator(),
                            new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_emailprofiles", _cultureInfo) }
                        }
            };
            return treeNodeContent;
        }
        private IList<ITreeNodeContent> GetSettingsEmailProfilesItems()
        {
            // Non-deleted profiles, sorted by Name, each keyed by EmailProfileId for
            // GetSettingsEmailProfileItems.
            return EmailProfile.Find(x => x.Deleted == false).OrderBy(x => x.Name)
                .Select(x =>
                {
                    var item = new TreeNodeContent("settingsEmailProfile", x.EmailProfileId)
                    {
                        Name = x.Name,
                        Icon = "mails.png",
                        HasChildren = EmailType.All().Any(),
                        Options = new List<ITreeNodeOption> { 
                            new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("delete_emailprofile", _cultureInfo),
                                OptionType = "deleteemailprofile"
                            },
                             new TreeNodeOptionSeperator(),
                             new TreeNodeOptionRefresh { DisplayName = GetLocalizedResourceText("refresh_emailprofile", _cultureInfo) }
                        }
                    };
                    return item;
                }).ToList<ITreeNodeContent>();
        }
        private IList<ITreeNodeContent> GetSettingsEmailProfileItems(int id)
        {
            // Every profile gets the same list of non-deleted email types sorted by Name. The
            // third argument is the profile id, so each leaf identifies both the type and the
            // profile it sits under. These leaves have no options.
            return
                EmailType.Find(x => x.Deleted == false).OrderBy(x => x.Name)
                    .Select(x => new TreeNodeContent("settingsEmailProfileType", x.EmailTypeId, id)
                    {
                        Name = x.Name,
                        Icon = "mail-open-document-text.png",
                        HasChildren = false,
                    }).ToList<ITreeNodeContent>();
        }
        private IList<ITreeNodeContent> GetSettingsEmailTypes()
        {
                    // Same query as the profile children, but the nodes use type
                    // "settingsEmailType" with no parent id, and each one has a delete option.
                    return EmailType.Find(x => x.Deleted == false).OrderBy(x => x.Name)
                            .Select(x => new TreeNodeContent("settingsEmailType", x.EmailTypeId)
                            {
                                Name = x.Name,
                                Icon = "mail.png",
                                HasChildren = false,
                                Options = new List<ITreeNodeOption> { new TreeNodeOption
                            {
                                DisplayName = GetLocalizedResourceText("delete_emailtype", _cultureInfo),
                                OptionType = "deleteemailtype"
                            }
                         }
                            }).ToList<ITreeNodeContent>();
        }
    }
}
