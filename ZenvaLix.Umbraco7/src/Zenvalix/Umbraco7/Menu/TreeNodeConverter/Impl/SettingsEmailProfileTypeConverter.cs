/*
 * Converts an email profile type item. Its node identifier is rebuilt through the converter
 * service, and its click passes both the item and context ids. System.Convert is aliased because,
 * inside this class, Convert names the overriding method.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;
using SystemConverter = System.Convert;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailProfileTypeConverter : CommonConverter
    {
        /// <summary>
        /// Kept so Convert can ask the service for the identifier.
        /// </summary>
        private readonly ITreeNodeConverterService _treeNodeConverterService;

        public SettingsEmailProfileTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
            _treeNodeConverterService = treeNodeConverterService;
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsEmailProfileType";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId must convert to an int: text that is not a number throws, and null gives 0.
            // No Source is set afterwards, so the new NodeID feeds no URL here.
            node.NodeID = _treeNodeConverterService.GetNodeIdentifier("EmailProfileType", SystemConverter.ToInt32(treeNodeContent.ItemId));
            // Both ids are inserted unquoted; ItemId 3 with ItemContextId 1 gives
            // javascript:openEmailProfileType(3, 1).
            node.Action = string.Format("javascript:openEmailProfileType({0}, {1})", treeNodeContent.ItemId, treeNodeContent.ItemContextId);
            node.NodeType = "settings_orders_emails_profile_type";
            return node;
        }
    }
}
