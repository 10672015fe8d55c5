/*
 * Builds the settings branch of the tree in levels keyed by node type. "settings" yields one
 * "settingsDefinitions" node, which yields one node per non-deleted definition type, and each
 * definition type yields its non-deleted definitions. The children of a single definition are
 * delegated to the injected provider. Nodes carry context-menu options with localized labels, and
 * which options appear depends on whether a definition is built in. Option labels use the culture
 * captured once in the constructor, while node names read the culture again on each call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class DefaultSettingsDynamicDefinitionsProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        /// <summary>
        /// Receives "settingsDefinitionsDynamicDefinition" requests with the same nodeType and id;
        /// it is never asked whether it supports that type.
        /// </summary>
        private readonly ITreeContentProvider _settingsDefinitionsProvider;
        private readonly IUserService _userService;
        /// <summary>
        /// Captured once at construction, so option labels keep this culture even if the user's
        /// culture changes later.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        public DefaultSettingsDynamicDefinitionsProvider(ITreeContentProvider settingsDefinitionsProvider, IUserService userService)
        {
            _settingsDefinitionsProvider = settingsDefinitionsProvider;
            _userService = userService;

            _cultureInfo = _userService.GetCurrentUserCulture();
        }

        public bool Supports(string nodeType)
        {
            // These four strings match the cases in GetChildren, so the two lists must be kept in
            // step when a level is added.
            return nodeType == "settings" || nodeType == "settingsDefinitions" ||
                   nodeType == "settingsDefinitionsDynamicDefinitions" ||
                   nodeType == "settingsDefinitionsDynamicDefinition";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "settings":
                    return GetSettingsItems();
                case "settingsDefinitions":
                    return BuildDefinitionItems();
                case "settingsDefinitionsDynamicDefinitions":
                    // The id here is a DefinitionTypeId placed on the node by
                    // BuildSettingsDefinitionDynamicDefinitionItem; int.Parse throws on a null or
                    // non-numeric id.
                    int parsedId = int.Parse(id);
                    return BuildDynamicDefinitionsItems(parsedId);
                case "settingsDefinitionsDynamicDefinition":
                    return _settingsDefinitionsProvider.GetChildren(nodeType, id);
                default:
                    throw new System.NotSupportedException(nodeType);
            }
        }

        private IList<ITreeNodeContent> BuildDefinitionItems()
        {
            var content = new List<ITreeNodeContent>();

            // Only non-deleted definition types are listed, ordered by SortOrder ascending.
            foreach (var node in DefinitionType.Find(x => !x.Deleted).OrderBy(x => x.SortOrder))
            {
                content.Add(BuildSettingsDefinitionDynamicDefinitionItem(node));
            }

            return content;
        }

        private TreeNodeContent BuildSettingsDefinitionDynamicDefinitionItem(DefinitionType definitionType)
        {
            var culture = _userService.GetCurrentUserCulture();
            // The description is looked up by culture name; an empty display name falls back to
            // the type's own Name below.
            var localizedName = definitionType.GetDescription(culture.Name).DisplayName;

            // The node type "settingsDefinitionsDynamicDefinitions" plus the type id routes an
            // expansion back into GetChildren's third case. HasChildren is true when any
            // non-deleted definition of this type exists.
            var definitionTreeItem = new TreeNodeContent("settingsDefinitionsDynamicDefinitions", definitionType.DefinitionTypeId)
            {
                Name = !string.IsNullOrEmpty(localizedName) ? localizedName : definitionType.Name,
                Icon = "map.png",
                HasChildren = Definition.All().Any(x => !x.Deleted && x.DefinitionType == definitionType)
            };

            // The menu holds, in order: create definition, a separator and refresh.
            definitionTreeItem.Options = new List<ITreeNodeOption>
            {
                new TreeNodeOption
                {
                    DisplayName = GetLocalizedResourceText("create_definition", _cultureInfo),
                    OptionType = "createdynamicproductdefinition"
                },
                new TreeNodeOptionSeperator(),
                new TreeNodeOptionRefresh
                {
                    DisplayName = GetLocalizedResourceText("refresh_definitions", _cultureInfo)
                }
            };

            return definitionTreeItem;
        }

        private IList<ITreeNodeContent> GetSettingsItems()
        {
            var culture = _userService.GetCurrentUserCulture();

            return new List<ITreeNodeContent>
            {
                BuildDefinitionsItem(culture)
            };
        }

        private TreeNodeContent BuildDefinitionsItem(CultureInfo culture)
        {
            // The fixed id -4 identifies this single node. Its only option is refresh, labelled in
            // the culture passed in rather than the stored one.
            return new TreeNodeContent("settingsDefinitions", -4)
            {
                Name = GetLocalizedResourceText("menu_settings_definition_root", culture),
                Icon = "maps-stack.png",
                Options = new List<ITreeNodeOption>
                {
                    new TreeNodeOptionRefresh
                    {
                        DisplayName =
                            GetLocalizedResourceText("refresh_menu_settings_definition_root", culture)
                    }
                }
            };
        }

        /// <summary>
        /// Lists every definition of one type, excluding deleted ones.
        /// </summary>
        private IList<ITreeNodeContent> BuildDynamicDefinitionsItems(int id)
        {
            var content = new List<ITreeNodeContent>();

            // ToList materializes the filtered, SortOrder-ordered definitions before the loop
            // builds the nodes.
            foreach (var node in
                Definition.Find(x => !x.Deleted && x.DefinitionType.DefinitionTypeId == id).OrderBy(x => x.SortOrder).ToList())
            {
                // The node type is the definition type's Name rather than a fixed string.
                // DefinitionTreeNodesListProvider accepts node types by that same name.
                var originalTreeViewNode = new TreeNodeContent(node.DefinitionType.Name, node.DefinitionId)
                {
                    Name = node.Name,
                    Icon = "map.png",
                    HasChildren = node.DefinitionFields.Any()
                };

                // Options are appended in order: create field and a separator; then delete, a
                // separator and sort relations only when not built in; then sort fields, a
                // separator and refresh for every definition. A built-in definition therefore gets
                // five entries and any other gets eight.
                originalTreeViewNode.Options = new List<ITreeNodeOption>();
                originalTreeViewNode.Options.Add(new TreeNodeOption
                {
                    OptionType = "createdynamicproductdefinitionfield",
                    DisplayName = GetLocalizedResourceText("create_definitionfield", _cultureInfo)
                });
                originalTreeViewNode.Options.Add(new TreeNodeOptionSeperator());

                // Built-in definitions are not offered delete or sort-relations options.
                if (!node.BuiltIn)
                {
                    originalTreeViewNode.Options.Add(new TreeNodeOption
                    {
                        OptionType = "deletedynamicproductdefinition",
                        DisplayName = GetLocalizedResourceText("delete_definitionfield", _cultureInfo)
                    });
                    originalTreeViewNode.Options.Add(new TreeNodeOptionSeperator());

                    originalTreeViewNode.Options.Add(new TreeNodeOption
                    {
                        OptionType = "sortdefinitionrelations",
                        DisplayName = GetLocalizedResourceText("sort_definition_relations", _cultureInfo)
                    });
                }
                originalTreeViewNode.Options.Add(new TreeNodeOption
                {
                    OptionType = "sortdefinitionfields",
                    DisplayName = GetLocalizedResourceText("sort_definitions", _cultureInfo)
                });
                originalTreeViewNode.Options.Add(new TreeNodeOptionSeperator());
                originalTreeViewNode.Options.Add(new TreeNodeOptionRefresh
                {
                    DisplayName = GetLocalizedResourceText("refresh_definitions", _cultureInfo)
                });

                content.Add(originalTreeViewNode);
            }

            return content;
        }
    }
}
