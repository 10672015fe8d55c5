/*
 * Page code-behind that acts as the user-access view and passes itself to the presenter. It builds
 * the tab view with an image save button wired to Save_Clicked. When the page is valid, a click
 * raises Saving and then Save, both carrying the user being edited, and then shows a save
 * confirmation bubble. The role lists and the edited user are plain settable properties that
 * subscribers such as EditUserRoles read.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Views.Catalog;
using System.Web.UI;
using ZenvaLix.Presentation.Web.Umbraco;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Security
{
    /// <summary>
    /// Ties together the presenter and view for the Edit Permissions functionality
    /// </summary>
    public class EditUserAccess : UmbracoEnsuredPresentedPage<Presentation.Presenters.Security.EditUserAccessPresenter, Presentation.Views.Security.IEditUserAccessView>, IEditUserAccessView
    {
        public event EventHandler<EntityCommandEventArgs<User>> Saving;
        public event EventHandler<EntityCommandEventArgs<User>> Save;
        public event EventHandler<EntityCommandEventArgs<User>> Saved;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This is read from the current request on every access, so it is null when the query
        /// string has no UserName parameter.
        /// </summary>
        public string UserName { get { return System.Web.HttpContext.Current.Request.QueryString["UserName"]; } }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();

            // Save_Clicked is handed to the builder as the click handler of the tab's save image
            // button.
            tabViewBuilder.BuildTabView(tabView, this, true, new ImageClickEventHandler(Save_Clicked));

        }

        protected override Presentation.Views.Security.IEditUserAccessView ViewToInject
        {
            // Returning the page itself makes it the view instance that the base page pairs with
            // the presenter.
            get { return this; }
        }

        private void Save_Clicked(object sender, EventArgs e)
        {
            // On failed validation neither event is raised and no bubble is shown.
            if (!Page.IsValid)
                return;
            // Saving comes before Save, so handlers can prepare before the Save subscribers write,
            // for example when EditUserRoles replaces the user's roles.
            OnSaving(new EntityCommandEventArgs<User>(this.EditingPermissionForUser));
            OnSave(new EntityCommandEventArgs<User>(this.EditingPermissionForUser));

            ShowSpeechBubble(speechBubbleIcon.save, "Security_Save_Header", "Security_Save_Body");
        }

        public void Refresh(User entity)
        {
            RefreshTreeNode(entity.UserName);
        }

        private void OnSave(EntityCommandEventArgs<User> e)
        {
            // With no subscribers the event is null, and the guard skips the call instead of
            // throwing.
            if (Save != null)
                Save(this, e);
        }

        private void OnSaving(EntityCommandEventArgs<User> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        public IList<Role> AllRoles { get; set; }
        public User EditingPermissionForUser { get; set; }
        public IList<Role> UserRoles { get; set; }
    }
}
