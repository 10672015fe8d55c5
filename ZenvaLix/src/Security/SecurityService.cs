/*
 * Decides access from the roles a user holds directly and through user groups, fetched from
 * IRoleService. Each check first asks whether security should be bypassed. That happens when
 * Enabled is false, when the license restriction refuses SecurityFoundation, or when the user is
 * an admin, and access is then granted without looking up roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Security {
	public class SecurityService : ISecurityService {
		public bool Enabled { get; set; }
		
		private IRoleService RoleService { get; set; }
		private IUserService UserService { get; set; }

		public SecurityService(
			IRoleService roleService,
			IUserService userService) {
			Guard.Against.NullArgument(roleService);
			Guard.Against.NullArgument(userService);
			RoleService = roleService;
			UserService = userService;
		}

		public virtual IList<TEntity> Filter<TRole, TEntity>(IList<TEntity> unfilteredEntities) {
			if (ShouldAllowAlways()) {
				return unfilteredEntities;
			}

			// When bypassed, returns the input list itself. Otherwise it returns a new list of the
			// entities that pass UserCanAccess<TRole, TEntity>.
			return unfilteredEntities.Where(x => UserCanAccess<TRole, TEntity>(x)).ToList();
		}

		public virtual bool UserCanAccess<T>(T entity) {
			if (ShouldAllowAlways()) {
				return true;
			}
			return RoleService.GetRolesForUser().Where(x => x.Filters()).Any(role => role.Allows(entity))
				|| RoleService.GetRolesForUserGroup().Where(x => x.Filters()).Any(role => role.Allows(entity));
		}

		public virtual bool UserCanAccess<TRole, TEntity>(TEntity entity) {
			if (ShouldAllowAlways()) {
				return true;
			}
			// Only roles whose runtime type is exactly TRole count, so a subclass of TRole does
			// not qualify. Direct roles are checked before group roles.
			return RoleService.GetRolesForUser().Where(x => x.Filters() && x.GetType() == typeof(TRole)).ToList().Any(role => role.Allows(entity))
				|| RoleService.GetRolesForUserGroup().Where(x => x.Filters() && x.GetType() == typeof(TRole)).ToList().Any(role => role.Allows(entity));
		}

		public virtual bool UserIsInRole(Role role) {
			if (ShouldAllowAlways()) {
				return true;
			}
			// Contains compares with Equals, so a role a caller builds matches an assigned role
			// only as far as Role's equality decides.
			return RoleService.GetRolesForUser().Contains(role) || RoleService.GetRolesForUserGroup().Contains(role);
		}

		private bool ShouldAllowAlways() {
			return SecurityServiceIsDisabled() || CurrentUserIsAdministrator();
		}
		
		private bool SecurityServiceIsDisabled() {
			// The license is checked on every call, and a license that disallows
			// SecurityFoundation makes every check return allow.
			return !Enabled || !LicenseRestrictions.AllowCreate(typeof(SecurityFoundation));
		}

		protected bool CurrentUserIsAdministrator() {
			return GetCurrentUser().IsAdmin;
		}

		public virtual User GetCurrentUser() {
			return UserService.GetCurrentUser();
		}

		public bool UserCanAccess<TRole, TEntity>(TEntity entity, User user) {
			// Uses the given user's admin flag, not the current user's.
			if (SecurityServiceIsDisabled() || user.IsAdmin) {
				return true;
			}
			return RoleService.GetRolesForUser(user).Where(x => x.Filters() && x.GetType() == typeof(TRole)).ToList().Any(role => role.Allows(entity))
				|| RoleService.GetRolesForUserGroup(user).Where(x => x.Filters() && x.GetType() == typeof(TRole)).ToList().Any(role => role.Allows(entity));
		}

		public bool UserHasRole<TRole, TEntity>(TEntity entity, User user) {
			if (SecurityServiceIsDisabled() || user.IsAdmin) {
				return true;
			}
			// Only asks whether the user holds any role of exactly type TRole. Neither the entity
			// nor Filters takes part.
			return RoleService.GetRolesForUser(user).Where(x => x.GetType() == typeof(TRole)).ToList().Any() 
				|| RoleService.GetRolesForUserGroup(user).Where(x => x.GetType() == typeof(TRole)).ToList().Any();
		}
	}
}
