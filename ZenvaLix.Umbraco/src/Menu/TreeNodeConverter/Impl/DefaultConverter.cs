/*
 * Accepts content of every NodeType and returns exactly what CommonConverter produces, with no
 * further changes.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class DefaultConverter : CommonConverter, ITreeNodeConverter
    {
        public DefaultConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService)
            : base(optionHandler, treeNodeConverterService)
        {
        }

        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Returns true regardless of input, so it also matches types that specific converters
            // claim.
            return true;
        }

        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            return node;
        }
    }
}
