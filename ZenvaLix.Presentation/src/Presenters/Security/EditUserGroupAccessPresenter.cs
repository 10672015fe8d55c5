/*
 * Presenter for a view that edits the roles assigned to a user group, looked up by group name. The
 * role, user-group and security services arrive through the constructor and are kept in settable
 * properties. HydrateView fills the view through BindView. WireEvents attaches the Load and Save
 * handlers, and UnwireEvents removes the same pair.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Security;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Presentation.Presenters.Security
{
    public class EditUserGroupAccessPresenter : Presenter<IEditUserGroupAccessView>
    {
        public IRoleService RoleService { get; set; }
        public IUserGroupService UserGroupService { get; set; }
        public ISecurityService SecurityService { get; set; }

        public EditUserGroupAccessPresenter(
            IRoleService roleService, 
            IUserGroupService userGroupService, 
            ISecurityService securityService)
        {
            RoleService = roleService;
            UserGroupService = userGroupService;
            SecurityService = securityService;
        }

        public override void HydrateView()
        {
            BindView();
        }

        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        void View_Load(object sender, System.EventArgs e)
        {
            if(!View.IsPostBack)
            {
                // Binding happens only on the first request, so values posted back by the user are
                // not overwritten by a rebind.
                View.DataBind();
            }
        }

        void View_Save(object sender, EntityCommandEventArgs<UserGroup> e)
        {
            
        }

        void BindView()
        {
            // The settings-role guard runs before any role or group data is read.
            Guard.Against.NoSettingsRole();

            View.AllRoles = RoleService.GetAllRoles();
            SecurityService.CanAccessSettings();
            // The group is fetched by the name the view supplies, and the same instance is handed
            // to the view and used to load its roles, keeping both in step.
            var userGroup = UserGroupService.GetUserGroup(View.UserGroupName);
            View.EditingPermissionForUserGroup = userGroup;
            View.UserGroupRoles = RoleService.GetRolesForUserGroup(userGroup);
        }
    }
}
