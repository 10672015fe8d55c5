/*
 * Hosts a sorter control for reordering campaigns. Every request loads the campaigns the security
 * service allows, so the list is ready when the sorter raises Save on a postback. The save handler
 * applies the new order, saves each campaign that UpdateSortOrder returns, rebinds the sorter and
 * emits scripts that refresh the tree, show a feedback message and close the modal windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.Marketing;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Marketing
{
    public partial class SortCampaigns : ProtectedPage
    {
        /// <summary>
        /// Gets or sets the sortable campaigns.
        /// </summary>
        /// <value>The sortable campaigns.</value>
        protected IList<Campaign> Campaigns { get; set; }

        /// <summary>
        /// The entity holds the sortables in their new order. UpdateSortOrder maps that order onto
        /// Campaigns, so Page_Load must have loaded Campaigns first.
        /// </summary>
        private void SorterOnSave(object sender, EntityCommandEventArgs<IList<ISortable>> entityCommandEventArgs)
        {
            // Save new Sortable Collection
            Campaigns.UpdateSortOrder(entityCommandEventArgs.Entity).ForEach(x =>
            {
                x.Save();
            });
            Sorter.DataBind();
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                            JavaScriptFactory.RefreshTree(),
                                                            JavaScriptFactory.
                                                                ShowSpeechBubbleFunction(true,
                                                                                         GetLocalResourceObject(
                                                                                             "FeedbackHeader").
                                                                                             ToString(),
                                                                                         GetLocalResourceObject(
                                                                                             "FeedbackBody").
                                                                                             ToString()),
                                                            JavaScriptFactory.CloseModalWindowFunction(),
                                                            JavaScriptFactory.CloseModalWindowFunction()));
        }

        /// <summary>
        /// The Save handler is attached on every request. The sorter is bound only on first load,
        /// so a postback keeps the order submitted by the user.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Sorter.Save += SorterOnSave;
            Campaigns = ObjectFactory.Instance.Resolve<global::ZenvaLix.Security.ISecurityService>().GetCampaigns().ToList();
            if (!IsPostBack)
            {
                Sorter.DataBind();
            }
        }
    }
}
