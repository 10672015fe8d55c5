/*
 * Builds the root node for entries of type "settingsOrdersCountries". After the base conversion it
 * sets the parameterless default-page click script, a fixed root node type and a Source URL
 * derived from the node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersCountriesConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsOrdersCountriesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsOrdersCountries";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // No ID is passed, so the click opens the same page for every such node.
            node.Action = "javascript:openDefaultPage()";

            node.NodeType = "settings_orders_countries_root";

            // This uses the NodeID the base conversion left.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
