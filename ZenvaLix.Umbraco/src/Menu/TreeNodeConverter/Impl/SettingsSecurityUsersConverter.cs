/*
 * Builds the container node for entries of type "settingsSecurityUsers", giving the base
 * conversion's node the default-page click script, a Source URL from its node ID and a node type.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsSecurityUsersConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSecurityUsersConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSecurityUsers";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // This uses the NodeID that base.Convert left.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            // The per-user converter assigns this same node type string to individual user nodes.
            node.NodeType = "menu_settings_userSecurity_root";

            return node;
        }
    }
}
