using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter
{
    /// <summary>
    /// Turns a node of the tree content service into a node of the host's legacy tree, for the node types it supports.
    /// </summary>
    public interface ITreeNodeConverter
    {
        bool Supports(ITreeNodeContent treeNodeContent);

        XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent);
    }
}
