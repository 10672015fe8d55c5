/*
 * User permission view: assignable role lists and edited user, a read-only user name, save events
 * and Refresh.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Security
{
    public interface IEditUserAccessView : ISaveableView<User>, IRefreshableView
	{
		IList<Role> AllRoles { get; set; }
		User EditingPermissionForUser { get; set; }
        IList<Role> UserRoles { get; set; }
		string UserName { get;  }
	}
}
