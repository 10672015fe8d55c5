/*
 * Contract for converters that say whether they handle a tree node and turn it into an Umbraco
 * XmlTreeNode.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter
{
    public interface ITreeNodeConverter
    {
        bool Supports(ITreeNodeContent treeNodeContent);
        XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent);
    }
}
