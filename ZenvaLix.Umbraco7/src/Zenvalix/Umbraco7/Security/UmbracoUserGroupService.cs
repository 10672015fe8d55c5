/*
 * Presents Umbraco user types as ZenvaLix UserGroup entities. The user type name serves as both
 * the group's Name and its ExternalId. Every mapping finds the stored UserGroup with that
 * ExternalId or creates and saves one, so reading groups can write new records.
 */
namespace ZenvaLix.Umbraco7.Security {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Security;
    using ZenvaLix.Umbraco7.Umbraco77Compatability;

    public class UmbracoUserGroupService : IUserGroupService {
        public UmbracoUserGroupService() {

        }

        public virtual IList<UserGroup> GetAllUserGroups() {
            return UmbracoUserExtensions.GetAllUserGroups().Select(MapGroup).ToList();
        }

        public UserGroup GetUserGroup(string externalId) {
            // Names are compared ignoring case under the current culture. When nothing matches, a
            // NullReferenceException is thrown with the requested id in its message.
            var group = UmbracoUserExtensions.GetAllUserGroups().FirstOrDefault(x => string.Equals(x.Name, externalId, StringComparison.CurrentCultureIgnoreCase));
            if (group == null) {
                throw new NullReferenceException(string.Format("'Umbraco usertype' is null. For: '{0}'", externalId));
            }
            return MapGroup(group);
        }

        private UserGroup MapGroup(Umbraco7.Model.UserType umbracoGroup) {
            var user = GetOrCreateUserGroup(umbracoGroup);
            // Name and ExternalId are overwritten on the returned object only. They are not saved
            // here.
            user.Name = umbracoGroup.Name;
            user.ExternalId = umbracoGroup.Name;
            return user;
        }

        /// <summary>
        /// The lock is static, so find-or-create calls from all instances in this process run one
        /// at a time and cannot both miss and create the same group.
        /// </summary>
        private static readonly object _lock = new object();
        private UserGroup GetOrCreateUserGroup(Umbraco7.Model.UserType umbracoGroup) {
            lock (_lock) {
                UserGroup user = UserGroup.SingleOrDefault(x => x.ExternalId == umbracoGroup.Name);

                if (user == null) {
                    user = new UserGroup {
                        ExternalId = umbracoGroup.Name,
                        Name = umbracoGroup.Name
                    };

                    user.Save();
                }

                return user;
            }
        }
    }
}
