namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Security
{
  public partial class EditUserGroupRoles
  {
    protected global::System.Web.UI.WebControls.Localize Localize4;

    protected global::System.Web.UI.WebControls.XmlDataSource XmlRoleSource;

    protected global::System.Web.UI.WebControls.TreeView RoleTreeView;
  }
}
