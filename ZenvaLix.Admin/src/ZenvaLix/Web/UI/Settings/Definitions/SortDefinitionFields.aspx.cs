/*
 * Lets a user with the settings role reorder the fields of either a product definition or a
 * definition. The query string picks the kind (mode) and the item (id). Page_Load loads the fields
 * into Fields for the Sorter control. The Sorter's Save event applies the new order, saves the
 * definition through the SaveDefinition pipeline, rebinds, and registers script that refreshes the
 * surrounding admin panes and closes the modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security.GuardExtensions;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    using global::ZenvaLix.Presentation.Web.Pages;

    public partial class SortDefinitionFields : ProtectedPage
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter Sorter;

        private enum Mode
        {
            ProductDefinition = 0,

            Definition = 1
        }

        public int Id
        {
            get
            {
                // Only the part after the first underscore is used, so id=def_12 gives 12. A value
                // without an underscore makes the index go out of range, and a non-numeric part
                // makes Convert.ToInt32 throw.
                return Convert.ToInt32(Request.QueryString["id"].Split('_')[1]);
            }
        }

        private Mode FieldMode
        {
            // mode=0 selects a product definition and mode=1 a definition; a missing mode converts
            // to 0.
            get { return (Mode)Convert.ToInt32(Request.QueryString["mode"]); }
        }

        public IDefinition Definition
        {
            // Looked up again on every access, because nothing is cached.
            get { return FieldMode == Mode.ProductDefinition ? (IDefinition)ProductDefinition.Get(Id) : global::ZenvaLix.EntitiesV2.Definition.Get(Id); }
        }

        public IEnumerable<ISortable> Fields { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The role guard runs before any data is loaded or bound.
            Guard.Against.NoSettingsRole();

            Sorter.Save += SorterOnSave;

            // Filled on every request, postbacks included, so the Save handler has the current
            // fields to compare against.
            Fields = Definition.GetDefinitionFields().Cast<ISortable>();

            if (!Page.IsPostBack)
            {
                Sorter.DataBind();
            }
        }

        private void SorterOnSave(object sender, EntityCommandEventArgs<IList<ISortable>> entityCommandEventArgs)
        {
            // If the posted order does not hold exactly as many items as there are fields, nothing
            // is saved and no feedback is shown.
            if (Fields.Count() != entityCommandEventArgs.Entity.Count)
            {
                return;
            }

            // Applies the posted order to the loaded fields before the definition is saved.
            Fields.ToList().UpdateSortOrder(entityCommandEventArgs.Entity);
            ObjectFactory.Instance.Resolve<IPipeline<IDefinition>>("SaveDefinition").Execute(Definition);
            Sorter.DataBind();

            // The script refreshes the child and tree panes, shows the saved feedback bubble and
            // closes the modal window twice.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                JavaScriptFactory.CreateJavascript(
                JavaScriptFactory.RefreshChildren(),
                JavaScriptFactory.RefreshTree(),
                JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
                JavaScriptFactory.CloseModalWindowFunction(),
                JavaScriptFactory.CloseModalWindowFunction()
            ));

        }
    }
}
