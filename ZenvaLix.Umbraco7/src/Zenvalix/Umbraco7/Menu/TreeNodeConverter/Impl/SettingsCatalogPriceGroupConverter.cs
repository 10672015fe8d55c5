/*
 * Produces the node for one price group. After the base conversion, its click opens the group by
 * item id and its node type marks it as a single price group entry. No Source is assigned here.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogPriceGroupConverter : CommonConverter
    {
        public SettingsCatalogPriceGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Singular form; the plural "settingsCatalogPriceGroups" does not match here.
            return treeNodeContent.NodeType == "settingsCatalogPriceGroup";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 4 gives javascript:openPriceGroup(4).
            node.Action = string.Format("javascript:openPriceGroup({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_pricegroups_pricegroup";

            return node;
        }
    }
}
