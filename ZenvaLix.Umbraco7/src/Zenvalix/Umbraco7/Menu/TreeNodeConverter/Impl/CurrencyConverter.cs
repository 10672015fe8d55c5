/*
 * Converts currency content into a tree node by running the shared conversion, then pointing the
 * action at the currency's item id and setting the currencies settings node type.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class CurrencyConverter : CommonConverter, ITreeNodeConverter
    {
        public CurrencyConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "currency";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId "3" gives "javascript:openCurrency(3)". Source is not rebuilt, so the base
            // value stands.
            node.Action = string.Format("javascript:openCurrency({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_currencies_currency";
            return node;
        }
    }
}
