/*
 * Serves as both the page and the view for editing an email type, with EditEmailTypePresenter
 * handling the view through ViewToInject. The save button, wired in by the tab view builder,
 * raises Saving, Save and Saved in that order with one shared argument object. It then refreshes
 * the tree node and shows a confirmation with the saved name. IsNew and EmailTypeId come from the
 * query string.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Settings.Email;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailType : UmbracoEnsuredPresentedPage<EditEmailTypePresenter, IEditEmailTypeView> , IEditEmailTypeView
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override IEditEmailTypeView ViewToInject
        {
            // The page itself is the view that is handed to the presenter.
            get { return this; }
        }

        #region IHasTabView Members
        
        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            // Builds the tabs for this page and attaches SaveButton_Clicked as the save handler.
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        #endregion

        #region IEditEmailTypeView Members

        public event EventHandler<EntityCommandEventArgs<EmailType>> Saving;
        public event EventHandler<EntityCommandEventArgs<EmailType>> Save;
        public event EventHandler<EntityCommandEventArgs<EmailType>> Saved;
        public EmailType EmailType
        {
            get;set;
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        public int EmailTypeId
        {
            get { return QueryString.Common.Id; }
        }

        public IList<EmailParameter> Parameters
        {
            get;set;
        }

        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!Page.IsValid)
                return;

            // Saving, Save and Saved all receive the same args object, so a change a subscriber
            // makes to args.Entity during Saving is seen by the later events.
            EntityCommandEventArgs<EmailType> args = new EntityCommandEventArgs<EmailType>(this.EmailType);

            // Each On method checks for subscribers first, so an event with no handlers is skipped
            // instead of throwing.
            OnSaving(args);
            OnSave(args);
            OnSaved(args);

            // Runs after all three events, so the tree node shows the name as saved.
            Refresh(EmailType);
            ShowSpeechBubble("EmailTypeSavedHeader", "EmailTypeSavedBody", args.Entity.Name);
        }

        private void OnSaving(EntityCommandEventArgs<EmailType> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailType> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailType> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        public void Refresh(EmailType entity)
        {
            // Refreshes the tree node using the entity's name.
            base.RefreshTreeNode(entity.Name);
        }


        #endregion
        }
}
