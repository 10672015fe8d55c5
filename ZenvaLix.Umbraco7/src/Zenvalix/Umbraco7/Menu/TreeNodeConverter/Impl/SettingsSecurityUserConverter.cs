using System.Web;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    /// <summary>
    /// Maps a user under security settings to a leaf node, since no source is set, that opens that
    /// user's security editor by name.
    /// </summary>
    public class SettingsSecurityUserConverter : CommonConverter
    {
        public SettingsSecurityUserConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsSecurityUser";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // The base conversion runs first, so the action and node type below override it.
            node = base.Convert(tree, node, treeNodeContent);

            // The name is placed inside single quotes, escaped as a script string, with percent
            // signs escaped as well so they are not decoded in the script URL. For example, "bob"
            // gives openUserSecurity('bob').
            node.Action = string.Format("javascript:openUserSecurity('{0}')", HttpUtility.JavaScriptStringEncode(treeNodeContent.Name ?? string.Empty).Replace("%", "\\u0025"));
            node.NodeType = "menu_settings_userSecurity_root";
            return node;
        }
    }
}
