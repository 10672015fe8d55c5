/*
 * Converts order number series content into a tree node: the shared conversion runs, then the
 * action opens the series by item id and the type is set to the order number series settings type.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class OrderNumberConverter : CommonConverter, ITreeNodeConverter
    {
        public OrderNumberConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orderNumber";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId "7" gives "javascript:openOrderNumber(7)". Source stays as the base set it.
            node.Action = string.Format("javascript:openOrderNumber({0})", treeNodeContent.ItemId); 
            node.NodeType = "settings_orders_ordernumbersseries_ordernumberserie";
            return node;
        }
    }
}
