/*
 * Modal page that lets a settings user reorder a definition's relations. The definition id is read
 * from the query string, and the relations are loaded in their current SortOrder. When the sorter
 * raises Save, the new order is applied and the definition goes through the SaveDefinition
 * pipeline. The sorter is then rebound, and script is queued to refresh the surrounding tree, show
 * feedback and close the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions
{
    public class SortDefinitionRelations : ProtectedPage
    {
        protected Localize Localize1;
        protected Controls.Sorter Sorter;

        /// <summary>
        /// Takes the text after the first underscore in the id query value. For example, "abc_42"
        /// gives 42. A missing id, a value with no underscore or a non-numeric second part throws.
        /// </summary>
        public int DefinitionId
        {
            get { return Convert.ToInt32(Request.QueryString["id"].Split(new[] { '_' })[1]); }
        }

        /// <summary>
        /// Each read calls Definition.Get again with the parsed id, and nothing is cached in the
        /// page.
        /// </summary>
        public Definition Definition
        {
            get { return Definition.Get(DefinitionId); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Guard.Against.NoSettingsRole();
            // Save is wired on every request, postbacks included, so the sorter's event reaches
            // this page.
            Sorter.Save += Sorter_Save;

            // Binding only on the first request leaves the sorter's posted state in place on
            // postbacks.
            if (!IsPostBack)
            {
                Sorter.DataBind();
            }
        }

        /// <summary>
        /// Returns a new list each time, with relations in ascending SortOrder.
        /// </summary>
        public IList<DefinitionRelation> ProductDefinitionRelations
        {
            get
            {
                return Definition.DefinitionRelations.OrderBy(x => x.SortOrder).ToList();
            }
        }

        void Sorter_Save(object sender, EntityCommandEventArgs<IList<ISortable>> e)
        {
            // The relations, in their stored order, are passed to UpdateSortOrder together with
            // the list of items from the sorter.
            ProductDefinitionRelations.UpdateSortOrder(e.Entity);

            // The definition is saved through the named SaveDefinition pipeline resolved from the
            // object factory, not saved directly.
            ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("SaveDefinition").Execute(Definition);

            // Rebound after the save so the sorter shows the stored order.
            Sorter.DataBind();

            // The script block is keyed by this page type and "refresh". In order it refreshes
            // child nodes and the tree, shows a localized feedback bubble, then makes two
            // close-modal calls.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                JavaScriptFactory.CreateJavascript(
                            JavaScriptFactory.RefreshChildren(),
                            JavaScriptFactory.RefreshTree(),
                            JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
                            JavaScriptFactory.CloseModalWindowFunction(),
                            JavaScriptFactory.CloseModalWindowFunction())
                                     );
        }
    }
}
