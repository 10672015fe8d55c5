/*
 * Converts campaign item tree content into an Umbraco tree node, putting an item-opening action
 * and a fixed node type on top of the common conversion.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    /// <summary>
    /// Converter for campaign items under a campaign.
    /// </summary>
    public class CampaignItemConverter : CommonConverter, ITreeNodeConverter
    {
        /// <summary>
        /// Takes the service before the option handler, the reverse of the base constructor, and
        /// passes them on in the base's order.
        /// </summary>
        public CampaignItemConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {
            
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "campaignItem";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            // Runs first so the lines below can replace the base's action and node type. Any
            // source the base set is kept, because this converter never sets one.
            node = base.Convert(tree, node, treeNodeContent);

            // Passes both the item id and the context id, for example "openCampaignItem(5,3);".
            node.Action = string.Format("javascript:openCampaignItem({0},{1});", treeNodeContent.ItemId, treeNodeContent.ItemContextId);
            node.NodeType = "marketing_campaign_item";

            return node;
        }
    }
}
