/*
 * Converts entries of type "settingsEmailProfile". The base conversion fills the node; then the
 * click script opens the profile by ItemId, the node type is fixed and Source is derived from the
 * node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailProfileConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsEmailProfileConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmailProfile";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId 6 gives javascript:openEmailProfile(6), with the value unquoted.
            node.Action = string.Format("javascript:openEmailProfile({0})", treeNodeContent.ItemId);

            node.NodeType = "settings_orders_emails_profile";
            // This is built after the base call, from its NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
