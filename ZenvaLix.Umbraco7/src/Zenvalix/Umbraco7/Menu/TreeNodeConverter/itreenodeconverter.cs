/*
 * Turns platform tree node content into Umbraco XmlTreeNode entries, with Supports telling which
 * content a converter handles.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter
{
    public interface ITreeNodeConverter
    {
        bool Supports(ITreeNodeContent treeNodeContent);

        XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent);
    }
}
