/*
 * Admin page that edits a product definition and acts as its own view for
 * EditProductDefinitionPresenter. The presenter reaches this page through ViewToInject, reads the
 * id, name and new flag from the query string, and handles the Saving and Save events. The save
 * button built into the tab view raises those two events in order with one shared argument object.
 * It then refreshes the tree node and shows a confirmation bubble.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Presentation.Views;
using umbraco.uicontrols;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation;
using System.Web.UI;
using PelbeRen.Umbraco.ZenvaLix.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Presenters.Settings.Definitions;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditProductDefinition :
        UmbracoEnsuredPresentedPage<EditProductDefinitionPresenter, IEditProductDefinitionView>,
        IEditProductDefinitionView, IHasTabView
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override IEditProductDefinitionView ViewToInject
        {
            get
            {
                return this;
            }
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            // The tab view's save button is wired to SaveButton_Clicked, so saving runs only
            // through that handler.
            tabViewBuilder.BuildTabView(tabView,
                this,
                true,
                SaveButton_Clicked);
        }

        #region Save related methods

        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saving;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Save;
        public event EventHandler<EntityCommandEventArgs<ProductDefinition>> Saved;
        public ProductDefinition ProductDefinition { get; set; }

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

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Both events get the same argument instance, so any change a Saving handler makes to
            // Entity is seen by Save handlers and by the bubble text below.
            EntityCommandEventArgs<ProductDefinition>
                saveEventArgs = new EntityCommandEventArgs<ProductDefinition>(ProductDefinition);

            OnSaving(saveEventArgs);
            OnSave(saveEventArgs);
            // The tree node is refreshed with the name on the ProductDefinition property, while
            // the bubble uses the name on the event argument's entity.
            RefreshTreeNode(ProductDefinition.Name);
            ShowSpeechBubble("ProductDefinitionSavedHeader", "ProductDefinitionSavedBody", saveEventArgs.Entity.Name);
        }

        #endregion

        public void Refresh(ProductDefinition entity)
        {
            RefreshTreeNode(entity.Name);
        }

        #region Querystring operations

        /// <summary>
        /// The id, name and new flag come from the common query string values, so they stay fixed
        /// for the whole request.
        /// </summary>
        public int ProductDefinitionId
        {
            get
            {
                return QueryString.Common.Id;
            }
        }

        public string Name
        {
            get
            {
                return QueryString.Common.Name;
            }
        }

        public bool IsNew
        {
            get
            {
                return QueryString.Common.IsNew;
            }
        }

        #endregion
    }
}
