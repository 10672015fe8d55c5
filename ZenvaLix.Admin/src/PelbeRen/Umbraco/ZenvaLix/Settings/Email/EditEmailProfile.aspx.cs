/*
 * Page for editing an email profile; it acts as its own view. On save it raises Saving, Save and
 * Saved in that order with one shared args object. It then refreshes the tree node and shows a
 * confirmation that includes the profile name. Whether the profile is new, and its id, come from
 * Common.
 */
using System;
using System.Web.UI;
using ZenvaLix.Presentation.Presenters.Settings.Email;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailProfile : UmbracoEnsuredPresentedPage<EditEmailProfilePresenter,
                                            IEditEmailProfileView>, IEditEmailProfileView
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hands the page itself to the base class as the view, so its events and EmailProfile
        /// property are the ones in use.
        /// </summary>
        protected override IEditEmailProfileView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Saving;
        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Save;
        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Saved;
        public EmailProfile EmailProfile { get; set; }

        public bool IsNew
        {
            get { return Common.IsNew; }
        }

        public int EmailProfileId
        {
            get { return Common.Id; }
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if (!Page.IsValid) return;
            // One args instance passes through all three events, so a change a Saving handler
            // makes is visible to the Save and Saved handlers.
            var eventArgs = 
              new EntityCommandEventArgs<EmailProfile>(EmailProfile);
            
            OnSaving(eventArgs);
            OnSave(eventArgs);
            OnSaved(eventArgs);

            // This reads the EmailProfile property after the events have run, so the tree node
            // shows the name as it stands after saving.
            Refresh(EmailProfile);
            ShowSpeechBubble("EmailProfileSavedHeader",
                                "EmailProfileSavedBody", eventArgs.Entity.Name);
        }

        private void OnSaving(EntityCommandEventArgs<EmailProfile> e)
        {
            // An event with no subscribers is null, and this check avoids a
            // NullReferenceException.
            if (Saving != null) Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailProfile> e)
        {
            if (Save != null) Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailProfile> e)
        {
            if (Saved != null) Saved(this, e);
        }

        public void Refresh(EmailProfile entity)
        {
            RefreshTreeNode(entity.Name);
        }
    }
}
