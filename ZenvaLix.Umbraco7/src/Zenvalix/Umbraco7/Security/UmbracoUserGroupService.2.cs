/*
 * Exposes Umbraco user types as EntitiesV2.UserGroup records and stores a group the first time a
 * type name is seen. Both public lookups read the user types through UmbracoUserExtensions and
 * pass each one through MapGroup. MapGroup finds or saves the record keyed on the type name, under
 * a static lock, and copies that name into Name and ExternalId.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Security;
using ZenvaLix.Umbraco7.Umbraco77Compatability;

namespace ZenvaLix.Umbraco7.Security {
    public class UmbracoUserGroupService : IUserGroupService {
        /// <summary>
        /// The lock is static, so every instance in the process shares it, and two threads cannot
        /// both miss the lookup and save two groups for one name.
        /// </summary>
        private static readonly object _lock = new object();

        public UmbracoUserGroupService() {
        }

        public virtual IList<EntitiesV2.UserGroup> GetAllUserGroups() {
            return UmbracoUserExtensions.GetAllUserGroups().Select(MapGroup).ToList();
        }

        /// <summary>
        /// externalId is compared with the user type name, ignoring case under the current culture.
        /// When nothing matches, the method throws NullReferenceException with the id in the
        /// message instead of returning null.
        /// </summary>
        public EntitiesV2.UserGroup GetUserGroup(string externalId) {
            var current = UmbracoUserExtensions.GetAllUserGroups()
                .FirstOrDefault(x => string.Equals(x.Name, externalId, System.StringComparison.CurrentCultureIgnoreCase));

            if(current == null) {
                throw new System.NullReferenceException(string.Format("'Umbraco usertype' is null. For: '{0}'", externalId));
            }

            return MapGroup(current);
        }

        private EntitiesV2.UserGroup MapGroup(Model.UserType umbracoGroup) {
            var userGroup = GetOrCreateUserGroup(umbracoGroup);

            userGroup.Name = umbracoGroup.Name;
            userGroup.ExternalId = umbracoGroup.Name;

            return userGroup;
        }

        private EntitiesV2.UserGroup GetOrCreateUserGroup(Model.UserType umbracoGroup) {
            lock(_lock) {
                var userGroup = EntitiesV2.UserGroup.SingleOrDefault(x => x.ExternalId == umbracoGroup.Name);
                if(userGroup == null) {
                    userGroup = new EntitiesV2.UserGroup { ExternalId = umbracoGroup.Name, Name = umbracoGroup.Name };
                    userGroup.Save();
                }
                return userGroup;
            }
        }
    }
}
