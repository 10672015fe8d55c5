/*
 * Turns one email type item into a node whose click opens that type by item id and whose node type
 * marks it. Source is not set after the base conversion.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailTypeConverter : CommonConverter
    {
        public SettingsEmailTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Singular form; "settingsEmailTypes" does not match here.
            return treeNodeContent.NodeType == "settingsEmailType";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 10 gives javascript:openEmailType(10).
            node.Action = string.Format("javascript:openEmailType({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_emails_type";

            return node;
        }
    }
}
