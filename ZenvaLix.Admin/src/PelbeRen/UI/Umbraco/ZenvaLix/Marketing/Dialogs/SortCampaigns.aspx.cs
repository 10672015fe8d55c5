/*
 * Lists all campaigns as table rows for a client-side sort dialog, then saves the order posted
 * back. OnLoad registers the shared script. On the first request only, OnPreRender fills _nodes,
 * sorts them by priority and writes them into lt_nodes. SaveButton_Clicked reads the
 * comma-separated campaign ids from NewSortOrder and gives them priorities 1, 2, 3 and so on in
 * that order. It then registers a script that refreshes the tree and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using umbraco.cms.presentation.sort;
using ZenvaLix.Infrastructure;
using ZenvaLix.Umbraco.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    public partial class SortCampaigns : Page
    {
        /// <summary>
        /// Filled per request in OnPreRender and read by BindNodesToList.
        /// </summary>
        private readonly List<SortableNode> _nodes = new List<SortableNode>();

        protected override void OnLoad(EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();

            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Rows are rendered only on the first request; a save arrives as a postback and is
            // handled by the button handler.
            if (IsPostBack) return;

            var allCampaigns = Campaign.All();

            foreach (var campaign in allCampaigns)
            {
                // A campaign without a priority is listed with 0, so it sorts ahead of every
                // campaign that has one.
                var priority = 0;
                if (campaign.Priority.HasValue) priority = campaign.Priority.Value;
                _nodes.Add(CreateNode(campaign.CampaignId, priority, campaign.Name));
            }

            BindNodesToList("sortOrder");
        }

        private void BindNodesToList(string sortBy)
        {
            // A null, empty or unrecognised sortBy leaves the nodes in the order Campaign.All()
            // returned.
            if (!string.IsNullOrEmpty(sortBy))
            {
                switch (sortBy)
                {
                    case "nodeName":
                        _nodes.Sort(new NodeNameCompare());
                        break;
                    case "sortOrder":
                        _nodes.Sort(new NodeSortOrderCompare());
                        break;
                }
            }

            foreach (SortableNode node in _nodes)
            {
                // Rows are appended in list order. Each row id is "node_" plus the campaign id,
                // and the name is HTML-encoded.
                lt_nodes.Text += "<tr id='node_" + node.id + "'><td>" + HttpUtility.HtmlEncode(node.Name) + "</td><td style='text-align: center;'>" + node.sortOder + "</td></tr>";
            }
        }

        private static SortableNode CreateNode(int id, int sortOrder, string name)
        {
            return new SortableNode
                       {
                           id = id,
                           sortOder = sortOrder,
                           Name = name
                       };
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            var priority = 1;
            // For example "7,3,x,9" gives campaign 7 priority 1, campaign 3 priority 2 and
            // campaign 9 priority 3. The non-numeric entry is skipped without using up a priority.
            var campaignIds = NewSortOrder.Text.Split(',');
            foreach (var campaignId in campaignIds)
            {
                int nodeId;
                if (int.TryParse(campaignId, out nodeId))
                {
                    var campaign = Campaign.All().FirstOrDefault(x => x.CampaignId == nodeId);
                    
                    campaign.Priority = priority;
                    campaign.Save();

                    ++priority;
                }
            }

            CreateAndRegisterRefreshScript();
        }

        private void CreateAndRegisterRefreshScript()
        {
            string script = JavaScriptFactory.CreateJavascript(
                    JavaScriptFactory.ChildNodeAddedFunction(),
                    JavaScriptFactory.CloseModalWindowFunction());

            // Registered under the key "refresh", so the block is added once per page.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
        }

        private class NodeNameCompare : IComparer<SortableNode>
        {
            // Compare by name
            public int Compare(SortableNode x, SortableNode y)
            {
                return x.Name.CompareTo(y.Name);
            }
        }

        private class NodeSortOrderCompare : IComparer<SortableNode>
        {
            // Compare by sortorder
            public int Compare(SortableNode x, SortableNode y)
            {
                return x.sortOder.CompareTo(y.sortOder);
            }
        }
    }
}
