/*
 * Builds the root menu node for entries of type "settingsDefinitionsDataTypes". After the base
 * conversion, clicking the node runs the parameterless openDefaultPage script, and its Source
 * points the tree service at this node's ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDataTypesConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDataTypesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDataTypes";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // No item ID is passed here, unlike the per-item converters.
            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_definitions_datatypes_root";

            // This is computed after base.Convert so it reflects the final NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
