/*
 * A dialog page that lists the items of one campaign, named by the ID query value, in a table
 * ordered by their stored priority, and saves a new order posted back as a comma-separated list of
 * item ids. On the first request, OnPreRender turns each campaign item into a SortableNode, and
 * BindNodesToList sorts the nodes and appends one table row per node to lt_nodes. On save, each id
 * that parses gets priority 1, 2, 3 and so on in posted order, and a client script is then
 * registered that runs the child-added and close-modal functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Umbraco.Menu;
using ZenvaLix.Umbraco.UI;
using umbraco.cms.presentation.sort;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    public class SortCampaignItems : System.Web.UI.Page
    {
        protected umbraco.uicontrols.Pane sortPane;
        protected System.Web.UI.WebControls.Literal lt_nodes;
        protected System.Web.UI.WebControls.TextBox NewSortOrder;
        protected System.Web.UI.WebControls.Button SaveButton;

        /// <summary>
        /// Filled only during the first render and not kept between requests, so the save handler
        /// reads the posted text rather than this list.
        /// </summary>
        readonly private List<SortableNode> _nodes = new List<SortableNode>();

        protected override void OnLoad(System.EventArgs e)
        {
            JavaScriptFactory.RegisterZenvaLixScript();
            base.OnLoad(e);
        }


        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            // Postbacks skip the lookup and the table build.
            if (IsPostBack) return;

            var id = Request.QueryString["ID"];
            var nodeId = LoadMarketing.GetIdFromString(id);

            // An id of zero or below ends the render with no rows.
            if (nodeId <= 0) return;

            var campaign = Campaign.All().Where(x => x.CampaignId == nodeId).FirstOrDefault();

            foreach (var item in campaign.CampaignItems)
            {
                // Items without a priority are treated as 0, so they sort ahead of items saved
                // with priority 1 or more.
                var priority = 0;
                if (item.Priority.HasValue) priority = item.Priority.Value;
                _nodes.Add(CreateNode(item.CampaignItemId, priority, item.Name));
            }
            // List.Sort is not stable, so items with equal priority, such as several unset ones,
            // may appear in any order.
            BindNodesToList("sortOrder");
        }

        private void BindNodesToList(string sortBy)
        {
            // A null, empty or unmatched key leaves the nodes in the order they were added.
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

            foreach (var sortableNode in _nodes)
            {
                // Each row id has the form node_ followed by the item id, and the name is
                // HTML-encoded before it is written into the cell.
                lt_nodes.Text += "<tr id='node_" + sortableNode.id + "'><td>" + Server.HtmlEncode(sortableNode.Name) + "</td><td style='text-align: center;'>" + sortableNode.sortOder + "</td></tr>";
            }
        }

        static private SortableNode CreateNode(int id, int sortOrder, string name)
        {
            return new SortableNode { id = id, sortOder = sortOrder, Name = name };
        }

        protected void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            // The counter moves on only for tokens that parse, so the text "7,x,3" gives item 7
            // priority 1 and item 3 priority 2.
            int i = 1;

            var tokens = NewSortOrder.Text.Split(new char[] { ',' });

            foreach (var id in tokens)
            {
                int nodeId = 0;

                if (Int32.TryParse(id, out nodeId))
                {
                    // Every parsed id makes its own lookup and its own save.
                    var campaignItem = CampaignItem.All().FirstOrDefault(x => x.CampaignItemId == nodeId);
                    campaignItem.Priority = i;
                    campaignItem.Save();
                    i++;
                }
            }

            CreateAndRegisterRefreshScript();
        }

        private void CreateAndRegisterRefreshScript()
        {
            var script = JavaScriptFactory.CreateJavascript(JavaScriptFactory.ChildNodeAddedFunction(),
                                                            JavaScriptFactory.CloseModalWindowFunction());

            // The page type and the key "refresh" identify the block, so a second registration
            // with the same pair in one request adds nothing.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
        }

        private class NodeNameCompare : IComparer<SortableNode>
        {
            #region IComparer<SortableNode> Members

            public int Compare(SortableNode x, SortableNode y)
            {
                // Uses the culture-sensitive string comparison of CompareTo.
                return x.Name.CompareTo(y.Name);
            }

            #endregion
        }

        private class NodeSortOrderCompare : IComparer<SortableNode>
        {
            #region IComparer<SortableNode> Members

            public int Compare(SortableNode x, SortableNode y)
            {
                // Ascending by the stored priority value.
                return x.sortOder.CompareTo(y.sortOder);
            }

            #endregion
        }
    }
}
