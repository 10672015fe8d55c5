/*
 * Backs a dialog that lists every campaign with its current priority and saves a new order. On the
 * first request, OnPreRender loads all campaigns into _nodes, sorts them by priority and renders
 * them as table rows into lt_nodes. On postback, SaveButton_Clicked reads the comma-separated
 * campaign ids in NewSortOrder and numbers them 1, 2, 3 in that order as each campaign's priority.
 * It saves each campaign, then registers a script built from the factory's child-node-added and
 * close-modal functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.ViewObjects;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.Marketing.Dialogs
{

    public partial class SortCampaigns : System.Web.UI.Page
    {
        /// <summary>
        /// Each request gets a new page instance, so this list starts empty on every request and is
        /// filled only on the first one.
        /// </summary>
        private readonly List<Sortable> _nodes = new List<Sortable>();
        private IJavaScriptFactory _javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();


        private IJavaScriptFactory JavaScriptFactory
        {
            get { return _javaScriptFactory; }
        }


        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Rows are built only on the first request, and postbacks skip rebuilding them.
            if(IsPostBack)
            {
                return;
            }

            var campaigns =  Campaign.All();
            foreach (var campaign in campaigns)
            {
                var priority = 0;
                // A campaign with no priority is listed as 0, so it sorts ahead of priorities
                // saved by this dialog, which start at 1.
                if(campaign.Priority != null)
                    priority = campaign.Priority.Value;
                _nodes.Add(CreateNode(campaign.CampaignId, priority, campaign.Name));
            }

            BindNodesToList("sortOrder");


        }

        private void BindNodesToList(string sortBy)
        {
            // A null, empty or unmatched sortBy leaves _nodes in insertion order. List.Sort is not
            // stable, so entries with equal keys may come out in any order.
            if (!String.IsNullOrEmpty(sortBy))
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

            foreach (var node in _nodes)
            {
                // This appends rather than replaces, so each call adds another full set of rows.
                // Only the name is HTML-encoded, and the id goes into the row's id attribute as
                // node_<id>.
                lt_nodes.Text += "<tr id='node_" + node.Id + "'><td>" + HttpUtility.HtmlEncode(node.Name) + "</td>" + "<td style='text-align: center;'>" + node.SortOrder + "</td></tr>";
            }
        }


        private class NodeNameCompare : IComparer<Sortable>
        {
            public int Compare(Sortable x, Sortable y)
            {
                return (x.Name.CompareTo(y.Name));
            }
        }

        private class NodeSortOrderCompare : IComparer<Sortable>
        {
            public int Compare(Sortable x, Sortable y)
            {
                return (x.SortOrder.CompareTo(y.SortOrder));
            }
        }


        private static Sortable CreateNode(int id, int sortOrder, string name)
        {
            return new Sortable
            {
                Id = id, 
                SortOrder = sortOrder,
                Name = name
            };
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Priorities follow the position in NewSortOrder. Entries that do not parse as
            // integers are skipped without using up a number, so "12,,x,7" gives campaign 12
            // priority 1 and campaign 7 priority 2.
            int iteration = 1;
            var nodeIds = NewSortOrder.Text.Split(',');

            foreach (var stringId in nodeIds)
            {
                int nodeId;

                if (int.TryParse(stringId, out nodeId))
                {
                    var campaignItem = Campaign.Get(nodeId);
                    campaignItem.Priority = iteration;
                    campaignItem.Save();
                    iteration++;
                }
            }

            CreateAndRegisterRefreshScript();
        }


        private void CreateAndRegisterRefreshScript()
        {
            var js = JavaScriptFactory.CreateJavascript(JavaScriptFactory.ChildNodeAddedFunction(), JavaScriptFactory.CloseModalWindowFunction());
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", js);
        }
    }
}
