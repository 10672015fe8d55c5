/*
 * Bundles the request and response for saving a user group's roles into the one subject that
 * pipeline tasks share; the constructor sets both, and private setters keep them.
 */
namespace ZenvaLix.Pipelines.SaveUserGroupRoles
{
    public class SaveUserGroupRolesArgs : IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>
    {
        public SaveUserGroupRolesArgs(SaveUserGroupRolesRequest request, SaveUserGroupRolesResponse response)
        {
            Request = request;
            Response = response;
        }

        public SaveUserGroupRolesRequest Request
        {
            get;
            private set;
        }

        public SaveUserGroupRolesResponse Response
        {
            get;
            private set;
        }

    }
}
