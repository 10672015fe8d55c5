/*
 * Converts settingsAppsInstall content into a tree node using the shared conversion, keeping its
 * action and type and only rebuilding Source from the node id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsAppsInstallerConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsAppsInstallerConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }
        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsAppsInstall";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // This overwrites Source even when the base already set one, so the URL follows the
            // final NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
