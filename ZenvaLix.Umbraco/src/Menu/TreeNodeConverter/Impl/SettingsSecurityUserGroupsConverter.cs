/*
 * Builds the container node for entries of type "settingsSecurityUserGroups". After the base
 * conversion, it sets the default-page click script, a Source URL from the node ID and a node
 * type.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsSecurityUserGroupsConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSecurityUserGroupsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSecurityUserGroups";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // Source is set before NodeType here, and the order does not matter, because the URL
            // is built only from NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            // The per-group converter assigns this same node type string to individual user group
            // nodes.
            node.NodeType = "menu_settings_groupSecurity_root";

            return node;
        }
    }
}
