/*
 * Carries the user group being edited and the roles given for it.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.SaveUserGroupRoles
{
    public class SaveUserGroupRolesRequest : PipelineRequest
    {
        public UserGroup EditingUserGroup { get; set; }
        public IList<Role> Roles { get; set; }
    }
}
