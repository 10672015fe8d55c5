/*
 * Converts "settingsCatalogPriceGroups" content into the price groups root node, typed
 * settings_catalog_pricegroups_root. The node opens the default page and rebuilds Source from its
 * id.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogPriceGroupsConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsCatalogPriceGroupsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsCatalogPriceGroups";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The fixed default page replaces any content-page action the base built from the
            // content's Action path.
            node.Action = string.Format("javascript:openDefaultPage()");
            node.NodeType = "settings_catalog_pricegroups_root";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
