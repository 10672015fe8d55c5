/*
 * Umbraco admin page that loads or creates an order number series from the query string and saves
 * it from a tab view's save button. On every load, InitializeView creates a new series named from
 * the query string when IsNew is set, or looks one up by Id otherwise. Saving raises Saving, Save
 * and then Saved around the entity's own Save, passing the same args to all three. It then
 * refreshes the tree node under the series name and shows a saved speech bubble.
 */
using System;
using System.Web.UI;
using umbraco.BasePages;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditOrderNumberSerie : UmbracoProtectedPage, IEditOrderNumberSerieView
    {
        #region Events

        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Saving;

        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Save;

        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Saved;

        #endregion Events

        #region Properties

        public OrderNumberSerie OrderNumberSerie { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Runs on every request, postbacks included, so OrderNumberSerie is set before the save
        /// click handler runs later in the page cycle.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeView();
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            // Hooks SaveButton_Clicked to the save button of the tab view built for this page.
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // Nothing is raised or saved when validation has failed.
            if (!Page.IsValid)
                return;

            EntityCommandEventArgs<OrderNumberSerie> args = new EntityCommandEventArgs<OrderNumberSerie>(OrderNumberSerie);
            // Saving and Save subscribers get the entity before it is persisted and can still
            // change it. Saved subscribers see it only after OrderNumberSerie.Save has run.
            OnSaving(args);
            OnSave(args);

            OrderNumberSerie.Save();

            OnSaved(args);

            Refresh(OrderNumberSerie);

            base.ShowSpeechBubble(BasePage.speechBubbleIcon.save, "SavedHeader", string.Empty); 
        }

        private void OnSaving(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            // Each raiser skips the call when no handler is subscribed.
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Saved != null)
                Saved(this, e);
        }


        #endregion Events
                
        private void InitializeView()
        {
            if (QueryString.Common.IsNew)
                OrderNumberSerie = new OrderNumberSerie() { OrderNumberName = QueryString.Common.Name };
            else            
                OrderNumberSerie = OrderNumberSerie.SingleOrDefault(o => o.OrderNumberId == QueryString.Common.Id);   
        }  

        public void Refresh(OrderNumberSerie entity)
        {
            base.RefreshTreeNode(entity.OrderNumberName);
        }

    }
}
