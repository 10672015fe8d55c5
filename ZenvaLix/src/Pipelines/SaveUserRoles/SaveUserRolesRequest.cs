/*
 * Carries the user being edited and the roles given for it.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.SaveUserRoles
{
    public class SaveUserRolesRequest : PipelineRequest
    {
        public User EditingUser { get; set; }
        public IList<Role> Roles { get; set; }
    }
}
