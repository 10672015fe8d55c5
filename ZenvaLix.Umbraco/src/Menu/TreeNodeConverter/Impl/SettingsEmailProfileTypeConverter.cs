/*
 * Converts entries of type "settingsEmailProfileType". After the base conversion it replaces the
 * node ID with a typed identifier from the converter service, then sets a two-argument click
 * script and a node type. No Source is set.
 */
using System;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailProfileTypeConverter : CommonConverter , ITreeNodeConverter
    {
        /// <summary>
        /// The service is kept here as well as being handed to the base constructor, because
        /// Convert needs it to build the node ID.
        /// </summary>
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        public SettingsEmailProfileTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
            _treeNodeConverterService = treeNodeConverterService;
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmailProfileType";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // System.Convert is written out in full because inside this class the name Convert
            // refers to the class's own method. Example: ItemId 7 gives NodeID
            // "EmailProfileType_7"; an ItemId that cannot be read as an int makes this throw.
            node.NodeID = _treeNodeConverterService.GetNodeIdentifier("EmailProfileType", System.Convert.ToInt32(treeNodeContent.ItemId));
            
            // The ID goes in unquoted, followed by the context ID: 7 and 2 give
            // javascript:openEmailProfileType(7, 2).
            node.Action = string.Format("javascript:openEmailProfileType({0}, {1})", treeNodeContent.ItemId, treeNodeContent.ItemContextId);
            node.NodeType = "settings_orders_emails_profile_type";
            return node;
        }
    }
}
