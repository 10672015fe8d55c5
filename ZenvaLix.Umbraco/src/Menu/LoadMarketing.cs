/*
 * Builds the marketing section of the back-office tree, with stores (product catalog groups), the
 * campaigns under them and each campaign's items. Every node's ID is the node type name and an
 * entity id joined by an underscore. When a node is expanded, Render reads that ID back from
 * NodeKey through GetTypeForNode to decide which level to render, and through GetCurrentId to find
 * which entity. RenderJS emits the client functions that the node actions call to open the edit
 * pages in the content frame. Campaign and catalog group data come from the resolved
 * ISecurityService or from Campaign queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using ZenvaLix.Extensions;
using ZenvaLix.Security;
using ZenvaLix.Security.Marketing;
using ZenvaLix.Umbraco.Menu.Actions;
using ZenvaLix.Umbraco.Menu.Extensions;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using Action = umbraco.BusinessLogic.Action;
using ZenvaLix.EntitiesV2;
using umbraco.BusinessLogic.Actions;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Umbraco.Web;

namespace ZenvaLix.Umbraco.Menu {
    public class LoadMarketing : UmbracoTree  {
        /// <summary>
        /// Each value's name is the prefix of the node IDs built by GetNodeIdentifier, so renaming
        /// a value changes every node key the tree parses.
        /// </summary>
        public enum MarketingNodeType {
            Root,
            Store,
            CampaignRoot,
            Campaign,
            CampaignItem
        }

        public LoadMarketing(string application)
            : base(application) {
        }


        /// <summary>
        /// Each JavaScriptMethod's name must match the javascript: calls set as node actions below,
        /// such as openCampaignItem(itemId, campaignId) or openMarketingStartPage().
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript) {
            var openCampaignNodeMethod = new JavaScriptMethod("openCampaign", "id", "parentId");
            openCampaignNodeMethod.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaign.aspx"));
            Javascript.Append(openCampaignNodeMethod.GetScript());


            var openCampaignItemNodeMethod = new JavaScriptMethod("openCampaignItem", "id", "parentId");
            openCampaignItemNodeMethod.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaignitem.aspx"));
            Javascript.Append(openCampaignItemNodeMethod.GetScript());

            var openOrderGroup = new JavaScriptMethod("openMarketingStartPage");
            openOrderGroup.AppendToBody(this.GetFrameUrl("/Marketing/MarketingStartPage.aspx"));
            Javascript.Append(openOrderGroup.GetScript());
        }

        /// <summary>
        /// The key of the expanded node picks the level. The root lists stores or campaigns, a
        /// store lists its campaigns and a campaign lists its items. Items are leaves and render
        /// nothing.
        /// </summary>
        public override void Render(ref XmlTree tree) {
            MarketingNodeType type = GetTypeForNode(NodeKey);
            switch (type) {
                case MarketingNodeType.Root:
                    RenderCampaignStores(tree);
                    break;
                case MarketingNodeType.Store:
                    RenderCampaigns(tree);
                    break;
                case MarketingNodeType.CampaignRoot:
                    RenderCampaignItems(tree);
                    break;
                case MarketingNodeType.Campaign:
                    RenderCampaignItems(tree); 
                    break;
                case MarketingNodeType.CampaignItem:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

           
        }

        /// <summary>
        /// The root always gets the sort and refresh actions, while the New action is offered only
        /// when the security service returns at least one product catalog group.
        /// </summary>
        protected override void CreateRootNode(ref XmlTreeNode rootNode) {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            rootNode.NodeID = GetNodeIdentifier(MarketingNodeType.Root, "-1");
            rootNode.Text = GetLocalizedText("menu_marketing_root");
            rootNode.Icon = this.GetIconUrl("chart_pie.png");
            rootNode.OpenIcon = this.GetIconUrl("chart_pie.png");
            rootNode.Action = "javascript:openMarketingStartPage()";
            rootNode.NodeType = "marketing";

            rootNode.Menu.Clear();
            var rootMenu = new List<IAction>();
            
            if (securityService.GetProductCatalogGroups().Any()) {
                rootMenu.Add(ActionNew.Instance);
            }

            rootMenu.Add(CampaignSortAction.Instance);
            rootMenu.Add(ActionRefresh.Instance);
            
            rootNode.Menu.AddRange(rootMenu);
        }


        /// <summary>
        /// This is reached from the root when there is one catalog group or none, and from a store
        /// node otherwise.
        /// </summary>
        void RenderCampaigns(XmlTree tree) {
            var currentNodeType = GetTypeForNode(NodeKey);
            var ISecurityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var campaigns = ISecurityService.GetCampaigns();
            // Only under a store are campaigns filtered, keeping those linked to this group or to
            // no group at all. From the root, the full list is shown.
            if (currentNodeType == MarketingNodeType.Store) {
                campaigns = campaigns.Where(x => x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == GetCurrentId()) || !x.ProductCatalogGroups.Any()).ToList();
            }
            foreach (var campaign in campaigns) {
                var node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(MarketingNodeType.Campaign, campaign.CampaignId);
                node.Text = campaign.Name;
                node.Action = "javascript:openCampaign("+campaign.CampaignId+");";
                node.Icon = this.GetIconUrl("newspaper.png");
                node.OpenIcon = this.GetIconUrl("newspaper.png");
                node.NodeType = "marketing_campaign";
                node.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(MarketingNodeType.Campaign, campaign.CampaignId));

                // Disabled campaigns, or those outside their time range, stay in the tree but are
                // drawn dimmed.
                if(!campaign.Enabled || !campaign.IsWithinTimeRange()){
                    node.Style.DimNode();
                }

                node.Menu.Clear();
                node.Menu.AddRange(
                    new List<IAction>() { ActionNew.Instance, CampaignItemSortAction.Instance, ActionDelete.Instance, ActionRefresh.Instance});
                tree.Add(node);
            }
        }


        protected void RenderCampaignStores(XmlTree tree) {

            
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            IList<ProductCatalogGroup> productCatalogGroup = securityService.GetProductCatalogGroups();
            // With zero or one catalog group the store level is skipped and campaigns hang
            // directly under the root.
            if (productCatalogGroup.Count <= 1) {
                // if there is only one catalog just render the campaigns
                RenderCampaigns(tree);
                return;
            }

            XmlTreeNode node;
            foreach (var catalog in productCatalogGroup) {

                node = XmlTreeNode.Create(this);
                node.NodeType = "marketing_store";
                node.NodeID = GetNodeIdentifier(MarketingNodeType.Store, catalog.ProductCatalogGroupId);
                node.Icon = this.GetIconUrl("cart.png");
                node.Text = catalog.Name;
                node.OpenIcon = this.GetIconUrl("cart.png");
                // The expand marker uses the same rule as the filter in RenderCampaigns: the
                // campaign is unlinked to any group or linked to this one. A store therefore shows
                // as expandable only when expanding it yields campaigns.
                node.HasChildren = Campaign.All().Any(x => !x.ProductCatalogGroups.Any() || x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == catalog.ProductCatalogGroupId));
                node.Menu.Clear();
                node.Source = this.GetVersionSafeTreeServiceUrl(GetNodeIdentifier(MarketingNodeType.Store, catalog.ProductCatalogGroupId));
                node.Menu.AddRange(
                new List<IAction>() { ActionRefresh.Instance });
                tree.Add(node);

            }

        }


        /// <summary>
        /// The current node key is parsed to a campaign id, and that campaign's items that are not
        /// flagged Deleted are listed by ascending Priority.
        /// </summary>
        void RenderCampaignItems(XmlTree tree) {

            var campaign = Campaign.SingleOrDefault(x => x.CampaignId == GetCurrentId());

            var campaignItems = campaign.CampaignItems.Where(x => !x.Deleted)
                                        .OrderBy(x => x.Priority);

            XmlTreeNode node;
            string icon;
            foreach (var campaignItem in campaignItems) {
                node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(MarketingNodeType.CampaignItem, campaignItem.CampaignItemId);
                node.Text = campaignItem.Name;
                node.Action = "javascript:openCampaignItem(" + campaignItem.CampaignItemId + "," + campaign.CampaignId + ");";
                node.NodeType = "marketing_campaign_item";
                // The icon shows the item's own Enabled flag, while dimming below follows the
                // parent campaign's state.
                icon = this.GetIconUrl(campaignItem.Enabled ? "tag_green.png" : "tag_red.png");
                node.Icon = icon;
                node.OpenIcon = icon;

                if (!campaign.Enabled || !campaign.IsWithinTimeRange()) {
                    node.DimNode();
                }

                node.Menu.Clear();
                node.Menu.AddRange(
                           new List<IAction>() {ActionDelete.Instance});
                tree.Add(node);

            }
        }
        /// <summary>
        /// For example, Campaign and 12 give "Campaign_12", and Store and 3 give "Store_3".
        /// </summary>
        static string GetNodeIdentifier(MarketingNodeType marketingNodeType, object nodeId) {
            return "{0}_{1}".FormatWith(marketingNodeType.ToString(), nodeId.ToString());
        }

        /// <summary>
        /// The text after the last underscore is parsed, so "Store_3" gives 3. A key with no
        /// numeric tail makes Int32.Parse throw.
        /// </summary>
        int GetCurrentId() {
            var nodeId = NodeKey.Split('_').LastOrDefault();
            return Int32.Parse(nodeId);
        }

        public static MarketingNodeType GetTypeForNode(string nodeKey) {
            if (string.IsNullOrEmpty(nodeKey)) {
                return MarketingNodeType.Root;
            }

            if ((nodeKey).StartsWith(MarketingNodeType.Store.ToString())) {
                return MarketingNodeType.Store;
            }

            // CampaignItem must be tested before Campaign, because "CampaignItem_5" also starts
            // with "Campaign" and would otherwise be typed as a campaign.
            if ((nodeKey).StartsWith(MarketingNodeType.CampaignItem.ToString())) {
                return MarketingNodeType.CampaignItem;
            }

            if ((nodeKey).StartsWith(MarketingNodeType.Campaign.ToString())) {
                return MarketingNodeType.Campaign;
            }

            // An empty or unrecognised key falls back to Root.
            return MarketingNodeType.Root;
        }


        /// <summary>
        /// The type prefix and its underscore are cut off, so "Campaign_12" loses 9 characters and
        /// yields 12. A Root-typed key such as "Root_-1" yields -1.
        /// </summary>
        public static int GetIdFromString(string nodeKey) {
            MarketingNodeType orderNodeTypeFromNodeKey = GetTypeForNode(nodeKey);
            string idAsString = nodeKey.Substring(orderNodeTypeFromNodeKey.ToString().Length + 1);

            return Int32.Parse(idAsString);
        }

    }
}
