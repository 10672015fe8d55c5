/*
 * Builds the node for entries of type "settingsEmail": after the base conversion, the node gets
 * the default-page click script and a Source URL from its node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsEmailConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmail";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // NodeType is not set afterwards, so the value from the base conversion is kept.
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // This uses the NodeID left by base.Convert.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
