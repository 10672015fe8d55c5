/*
 * Converts tree content of node type settingsSecurityUserGroups into an Umbraco tree node. After
 * the base conversion it sets the default-page action and a child source built from the node id,
 * and marks the node as the group security root.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsSecurityUserGroupsConverter : CommonConverter
    {
        public SettingsSecurityUserGroupsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // The literal is the receiver, so a null NodeType is simply unsupported.
            return "settingsSecurityUserGroups".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Must precede the assignments below, which overwrite the base values.
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openDefaultPage()";
            // Uses the NodeID left by the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "menu_settings_groupSecurity_root";
            return node;
        }
    }
}
