/*
 * Converts country content into a tree node: the shared conversion runs, then the action opens the
 * country by item id and the type is set to the countries settings type. Source stays as the base
 * left it.
 */
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class CountryConverter : CommonConverter
    {

        public CountryConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "country";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted as given, so "12" gives "javascript:openCountry(12)".
            node.Action = string.Format("javascript:openCountry({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_countries_country";
            return node;
        }
    }
}
