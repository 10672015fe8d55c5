/*
 * Builds the marketing part of an Umbraco backoffice tree, where each node key joins a node type
 * and a numeric id, such as "Store_5" or "Campaign_12". Render reads the key of the node being
 * expanded through GetTypeForNode and picks the level to draw: at the root, store nodes or all
 * campaigns; under a store, that store's campaigns; under a campaign, its items. Each expandable
 * node's Source is built from its own key in the same format Render parses. Node actions call the
 * openCampaign and openCampaignItem functions that RenderJS emits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using umbraco;
using umbraco.BusinessLogic.Actions;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Marketing;
using ZenvaLix.Umbraco7.Menu.Actions;
using ZenvaLix.Umbraco7.Menu.Extensions;
using ZenvaLix.Umbraco7.UI;
using umbraco.cms.businesslogic.member;

namespace ZenvaLix.Umbraco7.Menu
{
    public class LoadMarketing : UmbracoTree
    {

        /// <summary>
        /// Kinds of node a key prefix can name; GetTypeForNode returns each of these except
        /// CampaignRoot.
        /// </summary>
        public enum MarketingNodeType
        {
            Root,
            Store,
            CampaignRoot,
            Campaign,
            CampaignItem,
        }
        public LoadMarketing(string application)
            : base(application)
        {         
        }

        /// <summary>
        /// Emits client functions openCampaign(id, parentId) and openCampaignItem(id, parentId),
        /// whose bodies come from GetFrameUrlWithIdAndParent with the matching edit page; campaign
        /// nodes call openCampaign with the id only.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            var openCategory = new JavaScriptMethod("openCampaign", "id", "parentId");
            openCategory.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaign.aspx"));
            Javascript.Append(openCategory.GetScript());

            var openProduct = new JavaScriptMethod("openCampaignItem", "id", "parentId");
            openProduct.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaignitem.aspx"));
            Javascript.Append(openProduct.GetScript());
        }

        /// <summary>
        ///  Render the stores, campaigns and campaign items
        /// </summary>
        /// <param name="tree"></param>

        public override void Render(ref XmlTree tree)
        {
            // An empty or unrecognised key counts as the root. Campaign and CampaignRoot both list
            // campaign items, and a campaign item level adds nothing.
            MarketingNodeType type = GetTypeForNode(base.NodeKey);
            switch (type)
            {
                case MarketingNodeType.Root:
                    RenderCampaignStoresOrMarketingNodes(tree);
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
        /// With zero or one product catalog group the store level is skipped and campaigns go
        /// straight under the root; with two or more, one "Store_&lt;id&gt;" node is added per
        /// group.
        /// </summary>
        protected void RenderCampaignStoresOrMarketingNodes(XmlTree tree)
        {
            ISecurityService service = ObjectFactory.Instance.Resolve<ISecurityService>();
            IList<ProductCatalogGroup> productCatalogGroups = service.GetProductCatalogGroups();
            if (productCatalogGroups.Count <= 1)
            {
                RenderCampaigns(tree);
            }
            else
            {
                foreach (ProductCatalogGroup productCatalogGroup in productCatalogGroups)
                {
                    XmlTreeNode node = XmlTreeNode.Create(this);
                    node.NodeType = "marketing_store";
                    node.NodeID = GetNodeIdentifier(MarketingNodeType.Store, productCatalogGroup.ProductCatalogGroupId);
                    node.Icon = this.GetIconUrl("cart.png");
                    node.Action = "javascript:openDefaultPage()";
                    node.Text = productCatalogGroup.Name;
                    node.OpenIcon = this.GetIconUrl("cart.png");
                    // A store is marked expandable when any campaign is bound to no group at all,
                    // which RenderCampaigns treats as belonging to every store, or is bound to
                    // this group.
                    node.HasChildren = Campaign.All().Any(x => (x.ProductCatalogGroups.Any() == false || x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == productCatalogGroup.ProductCatalogGroupId)));
                    node.Menu.Clear();
                    node.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(MarketingNodeType.Store, (object)productCatalogGroup.ProductCatalogGroupId));
                    node.Menu.AddRange(new IAction[] { ActionRefresh.Instance });
                    tree.Add(node);
                }
            }
        }

        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            rootNode.NodeID = GetNodeIdentifier(MarketingNodeType.Root, -1);
            rootNode.Text = GetLocalizedText("menu_marketing_root");
            rootNode.Icon = this.GetIconUrl("chart_pie.png");
            rootNode.OpenIcon = this.GetIconUrl("chart_pie.png");
            rootNode.NodeType = "marketing";
            rootNode.Menu.Clear();
            var actions = new List<IAction>();
            var productCatalogGroups = ZenvaLix.Security.Default.SecurityExtensions.GetProductCatalogGroups(securityService);
            // New and campaign sort actions appear only when the user holds the marketing role for
            // at least one product catalog group; refresh is always added, last.
            if (productCatalogGroups.Any() && productCatalogGroups.Any(store => securityService.UserIsInRole(new MarketingRole(store))))
            {
                actions.Add(ActionNew.Instance);
                actions.Add(CampaignSortAction.Instance);
            }

            actions.Add(ActionRefresh.Instance);
            rootNode.Menu.AddRange(actions);
        }

        private void RenderCampaigns(XmlTree tree)
        {
            // At the root this is Root, so every campaign from GetCampaigns is listed; under a
            // store it is Store, and GetCurrentId yields the group id from the key.
            MarketingNodeType type = GetTypeForNode(base.NodeKey);
            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            IList<Campaign> campaigns = securityService.GetCampaigns();
            if (type == MarketingNodeType.Store)
            {
                // Keeps campaigns bound to the current store plus those bound to none; e.g. under
                // "Store_3" a campaign bound only to group 4 is dropped while an unbound one
                // stays.
                campaigns = campaigns.Where(x => x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == GetCurrentId()) ||
                                                    !x.ProductCatalogGroups.Any()
                                                    ).ToList();
            }

            foreach (Campaign campaign in campaigns)
            {
                var node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(MarketingNodeType.Campaign, campaign.CampaignId);
                node.Text = campaign.Name;
                node.Action = "javascript:openCampaign({0});"
                    .FormatWith(campaign.CampaignId);
                node.Icon = this.GetIconUrl("newspaper.png");
                node.OpenIcon = this.GetIconUrl("newspaper.png");
                node.NodeType = "marketing_campaign";
                node.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(MarketingNodeType.Campaign, campaign.CampaignId));

                // Disabled campaigns and those outside their time range are still listed, only
                // dimmed.
                if (!campaign.Enabled || !campaign.IsWithinTimeRange())
                {
                    node.Style.DimNode();
                }

                node.Menu.Clear();
                node.Menu.AddRange(new IAction[] { ActionNew.Instance, CampaignItemSortAction.Instance, ActionDelete.Instance, ActionRefresh.Instance });
                tree.Add(node);
            }
        }

        private void RenderCampaignItems(XmlTree tree)
        {
            
            var campaign = Campaign.SingleOrDefault(x => x.CampaignId == GetCurrentId());

            // Deleted items are hidden and the rest are listed in ascending Priority order.
            var campaignItems = campaign.CampaignItems
                                        .Where(x => x.Deleted == false)
										.OrderBy(x => x.Priority);
            foreach (var campaignItem in campaignItems)
            {
                XmlTreeNode node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(MarketingNodeType.CampaignItem, campaignItem.CampaignItemId);
                node.Text = campaignItem.Name;
                // Passes the item id and its campaign id, matching the (id, parentId) parameters
                // of openCampaignItem.
                node.Action = "javascript:openCampaignItem({0},{1});"
                    .FormatWith(campaignItem.CampaignItemId, campaign.CampaignId);
                node.NodeType = "marketing_campaign_item";
                // The icon follows the item's own Enabled flag, while the dimming below follows
                // the parent campaign's state.
                string icon = this.GetIconUrl(campaignItem.Enabled ? "tag_green.png" : "tag_red.png");
                node.Icon = icon;
                node.OpenIcon = icon;
				
				if (!campaign.Enabled || !campaign.IsWithinTimeRange())
                {
                    node.Style.DimNode();
                }

                node.Menu.Clear();
                node.Menu.AddRange(new IAction[] { ActionDelete.Instance });
                tree.Add(node);
            }
        }

        /// <summary>
        /// Joins the type name and id with an underscore, e.g. Campaign and 12 give "Campaign_12";
        /// GetTypeForNode, GetCurrentId and GetIdFromString all read this format.
        /// </summary>
        private static string GetNodeIdentifier(MarketingNodeType marketingNodeType, object nodeId)
        {
            return "{0}_{1}".FormatWith(marketingNodeType.ToString(), nodeId.ToString());
    }

        private int GetCurrentId()
    {
            // Takes the text after the last underscore, e.g. "Campaign_12" gives 12; an empty key
            // or one ending in an underscore throws InvalidOperationException, and a non-numeric
            // tail makes int.Parse throw.
            var idFromNodeKey = this.NodeKey.Split('_').LastOrDefault();
            if (String.IsNullOrEmpty(idFromNodeKey))
            {
                throw new InvalidOperationException("GetCurrentId failed because of invalid node id format. '{0}'".FormatWith(this.NodeKey));
            }

            return int.Parse(idFromNodeKey);
        }

        public static MarketingNodeType GetTypeForNode(string nodeKey)
        {
            if (String.IsNullOrEmpty(nodeKey))
                return MarketingNodeType.Root;

            if (nodeKey.StartsWith(MarketingNodeType.Store.ToString()))
            {
                return MarketingNodeType.Store;
            }
            // CampaignItem must be tested before Campaign because "CampaignItem_3" also starts
            // with "Campaign".
            if (nodeKey.StartsWith(MarketingNodeType.CampaignItem.ToString()))
            {
                return MarketingNodeType.CampaignItem;
            }
            if (nodeKey.StartsWith(MarketingNodeType.Campaign.ToString()))
            {
                return MarketingNodeType.Campaign;
            }

            return MarketingNodeType.Root;
        }

        public static int GetIdFromString(string nodeKey)
        {
            var nodeType = GetTypeForNode(nodeKey);
            // Skips the type name and its underscore, e.g. "Root_-1" resolves to Root, skips 5
            // characters and parses -1.
            string realKey = nodeKey.Substring(nodeType.ToString().Length + 1);
            return int.Parse(realKey);
        }
    }
}
