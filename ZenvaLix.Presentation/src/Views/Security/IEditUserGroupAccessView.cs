/*
 * User-group version of the user access view: all roles, the group's roles, the group itself and
 * its read-only name.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Security
{
    public interface IEditUserGroupAccessView : ISaveableView<UserGroup>, IRefreshableView
	{
		IList<Role> AllRoles { get; set; }
		UserGroup EditingPermissionForUserGroup { get; set; }
        IList<Role> UserGroupRoles { get; set; }
		string UserGroupName { get;}
	}
}
