/*
 * Converts tree content of node type settingsOrdersCurrencies into an Umbraco tree node. The
 * shared base conversion runs first, then this class overwrites the click action, the node type
 * and the child source.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersCurrenciesConverter : CommonConverter
    {
        public SettingsOrdersCurrenciesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // The literal is the receiver, so a null NodeType gives false instead of throwing.
            return "settingsOrdersCurrencies".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Must run first; the assignments below replace anything the base conversion set for
            // these properties.
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_orders_currencies";
            // Built from NodeID as it stands after the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
