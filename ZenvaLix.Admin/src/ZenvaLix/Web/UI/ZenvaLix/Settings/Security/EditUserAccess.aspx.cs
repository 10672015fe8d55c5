/*
 * Page-side view for editing the roles that one user holds, handed to EditUserAccessPresenter
 * through ViewToInject. The "id" query value names the user, and code outside this class fills the
 * role lists and the user entity. The tab view builder routes the tab's save button to
 * Save_Clicked. Once page validation passes, Save_Clicked raises Saving and then Save with the
 * same user, then shows the saved feedback message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Security;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Pipelines.SaveUserRoles;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
    public partial class EditUserAccess : EnsuredPresentedPage<EditUserAccessPresenter, IEditUserAccessView>, IEditUserAccessView, ITabView, INamedReadOnly
    {
        public event EventHandler<EntityCommandEventArgs<User>> Saving;
        public event EventHandler<EntityCommandEventArgs<User>> Save;
        public event EventHandler<EntityCommandEventArgs<User>> Saved;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
  
        public string UserName
        {
            get
            {
                return HttpContext.Current.Request.QueryString["id"];
            }
        }

        protected override IEditUserAccessView ViewToInject
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns before raising any event when a validator fails, so no Saving or Save subscriber
        /// runs and no feedback is shown.
        /// </summary>
        void Save_Clicked(object sender, System.EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            // Saving is raised before Save, so preparing subscribers run first. Both events get
            // EditingPermissionForUser as it currently stands.
            OnSaving(new EntityCommandEventArgs<User>(EditingPermissionForUser));
            OnSave(new EntityCommandEventArgs<User>(EditingPermissionForUser));

            ShowFeedback(true, "Security_Save_Header", "Security_Save_Body");
        }

        void OnSave(EntityCommandEventArgs<User> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        void OnSaving(EntityCommandEventArgs<User> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        public IList<Role> AllRoles { get; set; }

        public User EditingPermissionForUser { get; set; }

        public IList<Role> UserRoles { get; set; }

        public Control InitializeTabView()
        {
            // Save_Clicked is passed as the save callback, which is how the builder's button
            // reaches it.
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, Save_Clicked);
        }

        public string Name
        {
            get
            {
                // The tab title is the raw "id" query value.
                return this.UserName;
            }
        }

    }
}
