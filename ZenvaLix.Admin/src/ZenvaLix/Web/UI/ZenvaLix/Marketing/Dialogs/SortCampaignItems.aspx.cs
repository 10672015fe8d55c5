/*
 * Backs a dialog that lists the items of one campaign, chosen by the ID query parameter, with
 * their priorities and saves a new order. On the first request, OnPreRender decodes the ID through
 * TypeIdentifierExtractor, loads the matching campaign's items into _nodes, sorts them by priority
 * and renders table rows into lt_nodes. On postback, SaveButton_Clicked takes the comma-separated
 * item ids from NewSortOrder and gives them priorities 1, 2, 3 in that order. It saves each item,
 * then registers a script combining the factory's child-node-added and close-modal functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.ViewObjects;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs
{
    public partial class SortCampaignItems : System.Web.UI.Page
    {
        private readonly List<Sortable> _nodes = new List<Sortable>();
        private IJavaScriptFactory _javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();

        private IJavaScriptFactory JavaScriptFactory
        {
            get { return _javaScriptFactory; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if(IsPostBack)
            {
                return;
            }
            
            // The raw ID value is handed to TypeIdentifierExtractor, and only its decoded Id is
            // used here.
            var identifier = Request.QueryString["ID"];
            var typeProvider = new TypeIdentifierExtractor();
            TypeIdentifier typeIdentifier = typeProvider.Get(identifier);

            var nodeId = typeIdentifier.Id;
            // An Id of 0 or less binds nothing, which leaves the table without rows.
            if (nodeId > 0)
            {
                // The campaign is found by filtering all campaigns for a matching CampaignId, and
                // the first match is used.
                var campaign = Campaign.All().Where(x => x.CampaignId == nodeId).FirstOrDefault();

                foreach (var campaignItem in campaign.CampaignItems)
                {
                    int priority = 0;

                    // An item without a priority shows as 0 and sorts before items numbered from 1
                    // by this dialog.
                    if (campaignItem.Priority != null)
                        priority = campaignItem.Priority.Value;

                    _nodes.Add(CreateNode(campaignItem.CampaignItemId, priority, campaignItem.Name));
                }

                BindNodesToList("sortOrder");
            }
        }

        private void BindNodesToList(string sortBy)
        {
            // A null, empty or unrecognized sortBy keeps the items in the order the campaign
            // returned them. List.Sort is unstable, so ties may be reordered.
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
                // Each call appends a full set of rows to the literal's text. Names are
                // HTML-encoded, and ids go into node_<id> row ids.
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
            // Numbering counts only ids that parse, so "5,,9" makes item 5 priority 1 and item 9
            // priority 2.
            int iteration = 1;
            var nodeIds = NewSortOrder.Text.Split(',');

            foreach (var stringId in nodeIds)
            {
                int nodeId;

                if (int.TryParse(stringId, out nodeId))
                {
                    // The item is looked up by id among all campaign items, not only those of the
                    // campaign shown on the first load.
                    var campaignItem = CampaignItem.All().Where(x => x.CampaignItemId == nodeId).FirstOrDefault();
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
