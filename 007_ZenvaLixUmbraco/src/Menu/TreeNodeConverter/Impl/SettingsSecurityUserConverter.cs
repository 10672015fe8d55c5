using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    /// <summary>
    /// Leaf node for one user's security, found by name rather than by id.
    /// </summary>
    public class SettingsSecurityUserConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSecurityUserConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSecurityUser";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // Name is wrapped in single quotes and not escaped, so a quote in the name breaks the
            // script.
            node.Action = string.Format("javascript:openUserSecurity('{0}')", treeNodeContent.Name);

            node.NodeType = "menu_settings_userSecurity_root";

            return node;
        }
    }
}
