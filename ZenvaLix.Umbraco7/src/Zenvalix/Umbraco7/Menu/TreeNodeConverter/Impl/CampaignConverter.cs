/*
 * Converts campaign content into a tree node: after the shared conversion, the node opens the
 * campaign by item id, is retyped as a marketing campaign, and gets a service URL from its id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class CampaignConverter : CommonConverter, ITreeNodeConverter
    {
        public CampaignConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "campaign";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId "5" gives "javascript:openCampaign(5);". The retype on the next line replaces
            // the "campaign" type that the base copied.
            node.Action = string.Format("javascript:openCampaign({0});", treeNodeContent.ItemId);
            node.NodeType = "marketing_campaign";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
