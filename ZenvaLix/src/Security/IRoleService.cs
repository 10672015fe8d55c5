/*
 * Reads roles for a user, a user group or the whole system, and assigns or clears a user's roles;
 * overloads without arguments name no user or group.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security
{
    public interface IRoleService
    {
        IList<Role> GetRolesForUser();
        IList<Role> GetRolesForUserGroup();
        IList<Role> GetRolesForUserGroup(User user);
        IList<Role> GetRolesForUserGroup(UserGroup userGroup);
        IList<Role> GetRolesForUser(User user);
        IList<Role> GetAllRoles();
        void AddUserToRoles(User user, IList<Role> roles);
		void ClearAllRolesForUser(User user);
    }
}
