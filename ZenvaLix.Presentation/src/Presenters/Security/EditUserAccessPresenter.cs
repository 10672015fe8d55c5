/*
 * Presenter for a view that edits which roles one user holds. The constructor stores the role,
 * user and security services in settable properties. HydrateView fills the view through BindView.
 * WireEvents and UnwireEvents attach and detach the same Load and Save handlers as a pair. On
 * first load the view data-binds, and on save a valid view has its user entity saved directly.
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
    public class EditUserAccessPresenter : Presenter<IEditUserAccessView>
    {
        public IRoleService RoleService { get; set; }
        public IUserService UserService { get; set; }
        public ISecurityService SecurityService { get; set; }

        public EditUserAccessPresenter(
            IRoleService roleService, 
            IUserService userService, 
            ISecurityService securityService)
        {
            RoleService = roleService;
            UserService = userService;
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
            // Binding runs only on the first request, so a postback keeps what the user entered
            // instead of rebinding over it.
            if(!View.IsPostBack)
            {
                View.DataBind();
            }
        }

        void View_Save(object sender, EntityCommandEventArgs<User> e)
        {
            if(!View.IsValid)
            {
                return;
            }

            e.Entity.Save();
        }

        void BindView()
        {
            // The settings-role guard comes first, ahead of every service lookup below.
            Guard.Against.NoSettingsRole();

            View.AllRoles = RoleService.GetAllRoles();
            SecurityService.CanAccessSettings();
            // The user is found by the name the view carries, and that same object is both shown
            // and used to fetch its roles, so the role list always belongs to the user on display.
            var user = UserService.GetUser(View.UserName);
            View.EditingPermissionForUser = user;
            View.UserRoles = RoleService.GetRolesForUser(user);
        }
    }
}
