/*
 * Maps Umbraco user types to ZenvaLix UserGroup entities, matching them by ExternalId, the Umbraco
 * id as a string. A new UserGroup is saved the first time a type is seen, so both GetAllUserGroups
 * and GetUserGroup can write to the ZenvaLix store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Security;
using ZenvaLix.EntitiesV2;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco.Security
{
    public class UmbracoUserGroupService : IUserGroupService
    {
        private static readonly object _lock = new object();

        public virtual IList<UserGroup> GetAllUserGroups()
        {
            System.Collections.Generic.List<umbraco.BusinessLogic.UserType> umbracoUserGroups = UserType.GetAllUserTypes();
            return umbracoUserGroups.Select(MapGroup).ToList();
        }

        public UserGroup GetUserGroup(string externalId)
        {
            // Looked up by the numeric id stored as ExternalId.
            var umbracoGroup = UserType.GetAllUserTypes().FirstOrDefault(x => String.Equals(x.Id.ToString(), externalId, StringComparison.Ordinal));
            if (umbracoGroup == null)
            {
                // An unknown id throws rather than returning null.
                throw new NullReferenceException(string.Format("'Umbraco usertype' is null. For: '{0}'",externalId));
            }
            return MapGroup(umbracoGroup);
        }

        private UserGroup MapGroup(umbraco.BusinessLogic.UserType umbracoGroup)
        {
            var userGroup = GetOrCreateUserGroup(umbracoGroup);

            // Name and ExternalId are refreshed on the returned object only; only newly created
            // groups are saved.
            userGroup.Name = umbracoGroup.Name;
            userGroup.ExternalId = umbracoGroup.Id.ToString();
            return userGroup;
        }

        private UserGroup GetOrCreateUserGroup(umbraco.BusinessLogic.UserType umbracoGroup)
        {
            // The lock makes find-then-create atomic within this process, so concurrent calls for
            // the same type do not both save a group.
            lock (_lock)
            {
                UserGroup userGroup = UserGroup.SingleOrDefault(x => x.ExternalId == umbracoGroup.Id.ToString());
                if (userGroup == null)
                {
                    userGroup = new UserGroup()
                    {
                        ExternalId = umbracoGroup.Id.ToString(),
                        Name = umbracoGroup.Name
                    };

                    userGroup.Save();
                }
                return userGroup;
            }
        }
    }
}
