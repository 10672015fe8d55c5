/*
 * Converts tree content of node type settingsOrdersOrderNumbers into an Umbraco tree node. The
 * base conversion runs first, then the action opens the default page and the node type and child
 * source are replaced.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersOrderNumbersConverter : CommonConverter
    {
        public SettingsOrdersOrderNumbersConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Calling Equals on the literal means a null NodeType returns false rather than
            // throwing.
            return "settingsOrdersOrderNumbers".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Runs before the overrides below so they take precedence over the base values.
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_orders_ordernumbersseries_root";
            // Uses the NodeID left by the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
