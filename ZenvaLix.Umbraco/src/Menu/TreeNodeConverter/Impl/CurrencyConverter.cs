/*
 * Converts "currency" content into a settings_orders_currencies_currency node that opens the
 * currency by its item id. Source stays as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CurrencyConverter : CommonConverter, ITreeNodeConverter
    {
        public CurrencyConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "currency";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 3 gives "javascript:openCurrency(3)".
            node.Action = string.Format("javascript:openCurrency({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_currencies_currency";
            return node;
        }
    }
}
