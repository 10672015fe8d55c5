/*
 * Converts "campaignItem" content into a marketing_campaign_item node that opens the item within
 * its context. Unlike the campaign converter, it leaves Source as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CampaignItemConverter : CommonConverter, ITreeNodeConverter
    {
        public CampaignItemConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "campaignItem";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Both ids go in unquoted and in this order, so ItemId 12 and ItemContextId 3 give
            // "javascript:openCampaignItem(12,3);".
            node.Action = string.Format("javascript:openCampaignItem({0},{1});",
                 treeNodeContent.ItemId, treeNodeContent.ItemContextId);
            node.NodeType = "marketing_campaign_item";                         
            return node;
        }
    }
}
