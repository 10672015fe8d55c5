/*
 * Converts "settingsCatalog" content into a node that opens the default page, with Source rebuilt
 * from the id CommonConverter derived. The node type stays the content's own.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsCatalogConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsCatalog";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The format string has no placeholders, so the action is the literal text and any
            // Action path handled by the base is replaced.
            node.Action = string.Format("javascript:openDefaultPage()");
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
