/*
 * Converts "settings" content into the settings root node, which has the fixed id "Settings" and a
 * click that opens the settings start page.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) 
            : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settings";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = string.Format("javascript:openSettingsStartPage()");
            // Set after the base call, replacing any id it derived; Source on the next line is
            // built from this id, so the order must stay.
            node.NodeID = "Settings";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
