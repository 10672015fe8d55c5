/*
 * Handles the top settings item. After the base conversion, the node opens the settings start page
 * and gets the fixed identifier "Settings", from which its Source URL is then built.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsConverter : CommonConverter
    {
        public SettingsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact, case-sensitive match on "settings".
            return treeNodeContent.NodeType == "settings";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openSettingsStartPage()";
            // The id is fixed, so any node of this type gets the identifier "Settings" whatever
            // its item id.
            node.NodeID = "Settings";
            // This must follow the NodeID assignment; placed before it, the URL would use the base
            // identifier.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
