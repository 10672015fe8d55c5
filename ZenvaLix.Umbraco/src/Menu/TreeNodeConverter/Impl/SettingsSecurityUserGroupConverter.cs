using System.Web;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    /// <summary>
    /// Leaf node for one user group's security, found by name rather than by id.
    /// </summary>
    public class SettingsSecurityUserGroupConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsSecurityUserGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSecurityUserGroup";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // Name goes inside single quotes, encoded as a JavaScript string literal, with percent
            // signs escaped as well so they are not decoded in the script URL.
            node.Action = string.Format("javascript:openUserGroupSecurity('{0}')", HttpUtility.JavaScriptStringEncode(treeNodeContent.Name ?? string.Empty).Replace("%", "\\u0025"));

            node.NodeType = "menu_settings_groupSecurity_root";

            return node;
        }
    }
}
