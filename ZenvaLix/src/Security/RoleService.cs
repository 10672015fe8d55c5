/*
 * Caches all roles, plus per-user and per-user-group role lists keyed by ExternalId. The cache is
 * built on first lookup and rebuilt when GetAllRoles runs the role sync and the sync reports
 * changes. The user and group lookups rebuild only when the cache is empty, so they can return
 * older lists until GetAllRoles sees a change. The class also adds roles to users and removes all
 * roles from a user.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Security;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Security
{
    public class RoleService :IRoleService
    {
        /// <summary>
        /// Null until the first lookup; it is filled together with both dictionaries, so all three
        /// are populated at the same time.
        /// </summary>
        private List<Role> _internalRoles;
        private Dictionary<string, List<Role>> _internalRolesByUser;
        private Dictionary<string, List<Role>> _internalRolesByUserGroup;

        private IRepository<Role> RoleRepository { get; set; }
        private IUserService UserService { get; set; }
        private IEnsureRolesAreUpToDateService EnsureRolesService { get; set; }

        public RoleService( IRepository<Role> roleRepository, IUserService userService, IEnsureRolesAreUpToDateService ensureRolesService )
        {
            RoleRepository = roleRepository;
            UserService = userService;
            EnsureRolesService = ensureRolesService;
        }

        /// <summary>
        /// Get roles assigned to the current user
        /// </summary>
        public virtual IList<Role> GetRolesForUser()
        {
            var user = UserService.GetCurrentUser();
            return GetRolesForUser(user);
        }

        /// <summary>
        /// Get roles assigned to the groups of the current user
        /// </summary>
        public virtual IList<Role> GetRolesForUserGroup()
        {
            var user = UserService.GetCurrentUser();
            return GetRolesForUserGroup(user);
        }

        public virtual IList<Role> GetRolesForUserGroup(User user)
        {
            List<Role> roles = new List<Role>();
            // The lists are concatenated per group without removing duplicates, so a role held by
            // two of the user's groups appears twice.
            foreach(UserGroup ug in user.UserGroups)
            {
                roles.AddRange(GetRolesForUserGroup(ug));
            }
            return roles;
        }

        /// <summary>
        /// Get roles assigned to this user
        /// </summary>
        public virtual IList<Role> GetRolesForUser(User user)
        {
            Guard.Against.NullArgument(user);
            // Called only to make sure the dictionaries exist; its return value is ignored.
            GetAllRolesInternal(false);

            if (!_internalRolesByUser.ContainsKey(user.ExternalId))
                return new List<Role>();

            // Returns the cached list itself rather than a copy, so changes made by the caller
            // alter the cache.
            return _internalRolesByUser[user.ExternalId];
        }

        /// <summary>
        /// Get roles assigned to this user group
        /// </summary>
        public virtual IList<Role> GetRolesForUserGroup(UserGroup userGroup)
        {
            Guard.Against.NullArgument(userGroup);
            GetAllRolesInternal(false);
            
            if (!_internalRolesByUserGroup.ContainsKey(userGroup.ExternalId))
                return new List<Role>();

            return _internalRolesByUserGroup[userGroup.ExternalId];
        }

        public virtual IList<Role> GetAllRoles()
        {
            // The sync runs on every call; its result decides whether the cache is reloaded or
            // reused.
            bool newRolesAdded = EnsureRolesService.EnsureRolesAreUpToDate();
            return GetAllRolesInternal(newRolesAdded);
        }

        protected virtual List<Role> GetAllRolesInternal(bool newRolesAdded)
        {
            // For example, the first call with false builds the cache, later calls with false
            // reuse it, and a call with true reloads everything from the repository.
            if (_internalRoles == null|| newRolesAdded)
            {
                _internalRoles = RoleRepository.Select(new AllRolesQuery()).ToList();

                //splice out into users and usergroups, makes deep check later
                _internalRolesByUser = new Dictionary<string, List<Role>>();
                _internalRolesByUserGroup = new Dictionary<string, List<Role>>();
                foreach (Role r in _internalRoles)
                {
                    foreach (User u in r.Users)
                    {
                        // A user who holds three roles ends up with one list containing three
                        // entries under its ExternalId.
                        if (!_internalRolesByUser.ContainsKey(u.ExternalId))
                            _internalRolesByUser[u.ExternalId] = new List<Role>();

                        _internalRolesByUser[u.ExternalId].Add(r);
                    }

                    foreach (UserGroup ug in r.UserGroups)
                    {
                        if (!_internalRolesByUserGroup.ContainsKey(ug.ExternalId))
                            _internalRolesByUserGroup[ug.ExternalId] = new List<Role>();

                        _internalRolesByUserGroup[ug.ExternalId].Add(r);
                    }
                }
            }

            return _internalRoles;
        }

        public virtual void AddUserToRoles(User user, IList<Role> roles)
        {
            foreach (var independentRole in roles)
            {
                user.AddRole(independentRole);
            }

            // The user is saved once, after all the roles have been added.
            user.Save();
        }

        public virtual void ClearAllRolesForUser(User user)
        {
            // Same First and RemoveRole loop as DeleteRole; the user is not saved here, so the
            // caller has to persist the change.
            while (user.Roles.Count > 0)
            {
                var role = user.Roles.First();
                user.RemoveRole(role);
            }
        }
    }
}
