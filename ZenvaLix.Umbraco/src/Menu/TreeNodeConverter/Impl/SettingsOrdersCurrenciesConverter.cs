/*
 * Builds the node for entries of type "settingsOrdersCurrencies", adding the default-page click
 * script, a fixed node type and a Source URL from the node ID on top of the base conversion.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersCurrenciesConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsOrdersCurrenciesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsOrdersCurrencies";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // This value carries no _root suffix, unlike the countries and order-number
            // containers.
            node.NodeType = "settings_orders_currencies";

            // This is derived from the NodeID returned by base.Convert.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
