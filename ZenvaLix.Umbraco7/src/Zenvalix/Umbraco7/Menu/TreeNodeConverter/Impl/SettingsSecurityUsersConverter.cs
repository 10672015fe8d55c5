/*
 * Converts tree content of node type settingsSecurityUsers into an Umbraco tree node. After the
 * base conversion it sets the default-page action, a child source built from the node id and the
 * user security root node type.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsSecurityUsersConverter : CommonConverter
    {
        public SettingsSecurityUsersConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Calling Equals on the literal keeps a null NodeType from throwing.
            return "settingsSecurityUsers".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Runs first so the three assignments below override whatever it set.
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openDefaultPage()";
            // Uses the NodeID left by the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "menu_settings_userSecurity_root";
            return node;
        }
    }
}
