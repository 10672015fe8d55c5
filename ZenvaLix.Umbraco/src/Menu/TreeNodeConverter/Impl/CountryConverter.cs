/*
 * Converts "country" content into a settings_orders_countries_country node that opens the country
 * by its item id. Source stays as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CountryConverter : CommonConverter, ITreeNodeConverter
    {
        public CountryConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "country";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 4 gives "javascript:openCountry(4)".
            node.Action = string.Format("javascript:openCountry({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_countries_country";
            return node;
        }
    }
}
