using System.Web;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    /// <summary>
    /// Tree converter for entries of type "settingsSecurityUserGroup"; the node is keyed and opened
    /// by the content's name rather than by its item id.
    /// </summary>
    public class SettingsSecurityUserGroupConverter : CommonConverter
    {
        public SettingsSecurityUserGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return "settingsSecurityUserGroup".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // The base conversion runs first so the id, action and type set below override
            // whatever it assigned.
            node = base.Convert(tree, node, treeNodeContent);
            node.NodeID = treeNodeContent.Name;
            // The name is placed inside single quotes, escaped as a script string, with percent
            // signs escaped as well so they are not decoded in the script URL.
            node.Action = string.Format("javascript:openUserGroupSecurity('{0}')", HttpUtility.JavaScriptStringEncode(treeNodeContent.Name ?? string.Empty).Replace("%", "\\u0025"));
            node.NodeType = "menu_settings_groupSecurity_root";
            return node;
        }
    }
}
