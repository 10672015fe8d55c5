/*
 * Converts entries of type "settingsEmailType", setting a click script that opens the email type
 * by ItemId and a fixed node type on top of the base conversion. No Source is set here.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailTypeConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsEmailTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmailType";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // Example: ItemId 8 yields javascript:openEmailType(8), and the ID is not quoted.
            node.Action = string.Format("javascript:openEmailType({0})", treeNodeContent.ItemId);

            node.NodeType = "settings_orders_emails_type";
            return node;
        }
    }
}
