/*
 * Builds the node for entries of type "settingsSecurity": the base conversion's node gets the
 * default-page click script and a Source URL from its node ID. Its NodeType is left as the base
 * set it.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsSecurityConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSecurityConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // This is an exact, case-sensitive match on the NodeType string.
            return treeNodeContent.NodeType == "settingsSecurity";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // This must come after base.Convert, which provides NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
