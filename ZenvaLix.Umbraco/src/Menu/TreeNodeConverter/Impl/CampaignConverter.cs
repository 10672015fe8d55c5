/*
 * Converts "campaign" content into a marketing_campaign tree node whose click calls openCampaign
 * with the item id, after CommonConverter has filled the shared fields. The constructor takes the
 * service before the option handler, the reverse of the base order.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CampaignConverter : CommonConverter, ITreeNodeConverter
    {
        public CampaignConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "campaign";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 7 gives "javascript:openCampaign(7);".
            node.Action = string.Format("javascript:openCampaign({0});", treeNodeContent.ItemId);
            node.NodeType = "marketing_campaign";
            // Source is recomputed from the base-derived NodeID, overwriting any Source the base
            // or the incoming node set.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
