/*
 * Lists every user group, or fetches a single group by its external id string.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security
{
    public interface IUserGroupService
    {
        IList<UserGroup> GetAllUserGroups();
        UserGroup GetUserGroup(string externalId);
    }
}
