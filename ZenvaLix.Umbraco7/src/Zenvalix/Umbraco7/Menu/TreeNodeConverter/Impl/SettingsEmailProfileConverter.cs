/*
 * Builds the node for a single email profile. After the base conversion, the click opens the
 * profile by item id, the node type is set, and a Source URL is added so its entries can be
 * loaded.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailProfileConverter : CommonConverter
    {
        public SettingsEmailProfileConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Singular form; "settingsEmailProfiles" is matched by a different converter.
            return treeNodeContent.NodeType == "settingsEmailProfile";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 2 gives javascript:openEmailProfile(2).
            node.Action = string.Format("javascript:openEmailProfile({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_emails_profile";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
