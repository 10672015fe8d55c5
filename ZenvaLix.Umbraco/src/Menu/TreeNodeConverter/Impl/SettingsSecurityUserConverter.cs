using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;
using System.Web;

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

            // Name is wrapped in single quotes and escaped as a script string, with percent signs
            // escaped as well so they are not decoded in the script URL.
            node.Action = string.Format("javascript:openUserSecurity('{0}')", HttpUtility.JavaScriptStringEncode(treeNodeContent.Name ?? string.Empty).Replace("%", "\\u0025"));

            node.NodeType = "menu_settings_userSecurity_root";

            return node;
        }
    }
}
