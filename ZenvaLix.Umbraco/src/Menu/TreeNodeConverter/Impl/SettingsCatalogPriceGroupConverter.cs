/*
 * Converts "settingsCatalogPriceGroup" content into a single price group node that opens that
 * group by item id. Unlike the price groups root, it leaves Source as CommonConverter set it.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogPriceGroupConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsCatalogPriceGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsCatalogPriceGroup";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 5 gives "javascript:openPriceGroup(5)".
            node.Action = string.Format("javascript:openPriceGroup({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_pricegroups_pricegroup";
            return node;
        }
    }
}
