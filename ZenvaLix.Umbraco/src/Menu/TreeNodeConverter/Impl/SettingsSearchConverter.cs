/*
 * Builds the node for entries of type "settingsSearch". After the base conversion, clicking the
 * node runs the parameterless search-settings script, and its Source URL comes from the node ID;
 * NodeType keeps the base value.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsSearchConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSearchConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSearch";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // No ID is passed, so every node of this type runs the same search settings script.
            node.Action = "javascript:openSearchSettings()";

            // This is computed from the NodeID that base.Convert returned.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
