/*
 * Page-side view for editing the roles of a user group, given to EditUserGroupAccessPresenter
 * through ViewToInject. The "id" query value identifies the group, and the group entity and role
 * lists are set from outside this class. The tab view builder routes the save button to
 * Save_Clicked. After validation it raises Saving and then Save. Controls bound to
 * IEditUserGroupAccessView, such as EditUserGroupRoles, subscribe to Save and run the role save
 * before the feedback message is shown.
 */
using RoleName = Resources.RoleName;
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using ZenvaLix.Presentation.Presenters.Security;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
    public partial class EditUserGroupAccess : EnsuredPresentedPage<EditUserGroupAccessPresenter, IEditUserGroupAccessView>, IEditUserGroupAccessView, ITabView, INamedReadOnly
    {
        public event EventHandler<EntityCommandEventArgs<UserGroup>> Saving;
        public event EventHandler<EntityCommandEventArgs<UserGroup>> Save;
        public event EventHandler<EntityCommandEventArgs<UserGroup>> Saved;
     
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public string UserGroupName
        {
            get
            {
                return HttpContext.Current.Request.QueryString["id"];
            }
        }

        protected override IEditUserGroupAccessView ViewToInject
        {
            get
            {
                return this;
            }
        }

        void Save_Clicked(object sender, System.EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            // Both events carry the same EditingPermissionForUserGroup. Handlers run
            // synchronously, so one that throws stops the feedback call below.
            OnSaving(new EntityCommandEventArgs<UserGroup>(EditingPermissionForUserGroup));
            OnSave(new EntityCommandEventArgs<UserGroup>(EditingPermissionForUserGroup));

            ShowFeedback(true, "Security_Save_Header", "Security_Save_Body");
        }

        void OnSave(EntityCommandEventArgs<UserGroup> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        void OnSaving(EntityCommandEventArgs<UserGroup> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        public IList<Role> AllRoles { get; set; }

        public UserGroup EditingPermissionForUserGroup { get; set; }

        public IList<Role> UserGroupRoles { get; set; }

        public Control InitializeTabView()
        {
            return global::ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, Save_Clicked);
        }

        public string Name
        {
            get
            {
                // Uses the entity's name once it is set. While the entity is still null, it falls
                // back to the raw "id" query value.
                if (EditingPermissionForUserGroup != null)
                {
                    return EditingPermissionForUserGroup.Name;
                }
                else
                {
                    return this.UserGroupName;
                }
            }
        }
    }
}
