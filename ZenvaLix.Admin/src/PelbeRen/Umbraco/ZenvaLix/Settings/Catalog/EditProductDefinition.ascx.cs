/*
 * Admin page for editing a product definition, which acts as its own view for the generic
 * presenter. The tab view is built with a save handler. When page validation passes, that handler
 * wraps ProductDefinition in one event-args object, raises Saving and then Save with it, and shows
 * a confirmation bubble naming the entity. The id, name and new-item flag are read from the common
 * query string values.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Entities;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Settings.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public class EditProductDefinition : UmbracoEnsuredPresentedPage<EditProductDefinitionPresenter, IEditProductDefinitionView>, IEditProductDefinitionView
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hands the page itself to the base class as the view.
        /// </summary>
        protected override IEditProductDefinitionView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(global::umbraco.uicontrols.TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        #region IEditProductDefinitionView Members

        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saving;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Save;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saved;

        public ProductDefinition ProductDefinition { get; set; }

        public int ProductDefinitionId
        {
            get { return QueryString.Common.Id; }
        }

        public string Name
        {
            get { return QueryString.Common.Name; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        protected virtual void OnSave(EntityCommandEventArgs<ProductDefinition> e)
        {
            if (Save != null)
                Save(this, e);
        }

        protected virtual void OnSaving(EntityCommandEventArgs<ProductDefinition> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        #endregion

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Both events share one args object, so anything a Saving handler changes is visible
            // to Save handlers and to the bubble text.
            var item = new EntityCommandEventArgs<ProductDefinition>(ProductDefinition);
            OnSaving(item);
            OnSave(item);

            this.ShowSpeechBubble("ProductDefinitionSavedHeader", "ProductDefinitionSavedBody", item.Entity.Name);
        }

        #region IRefreshableView Members

        public void Refresh(IEntity entity)
        {
            // Refreshes with the page's current ProductDefinition rather than the passed entity,
            // and formats its id into the edit URL.
            base.Refresh(ProductDefinition, "EditProductDefinition.aspx?id={0}");
        }

        #endregion
    }
}
