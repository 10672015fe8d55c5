/*
 * Builds the root node for entries of type "settingsEmailProfiles": after the base conversion, the
 * node gets the default-page click script, a fixed root node type and a Source URL from its node
 * ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailProfilesConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsEmailProfilesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmailProfiles";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // The script is parameterless, so every node of this type opens the same page.
            node.Action = "javascript:openDefaultPage()";

            node.NodeType = "settings_orders_emails_profiles_root";

            // This relies on the NodeID returned by base.Convert.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
