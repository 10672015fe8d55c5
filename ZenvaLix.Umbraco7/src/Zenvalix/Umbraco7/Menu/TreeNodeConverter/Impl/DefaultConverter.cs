/*
 * Converts any tree content with only the shared conversion, adding nothing of its own.
 */
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class DefaultConverter : CommonConverter
    {

        public DefaultConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Accepts every content type, so wherever it is tried it matches regardless of
            // NodeType.
            return true;
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Returns the base result unchanged: icon, id, menu, action and Source all come from
            // CommonConverter.
            return node;
        }
    }
}
