/*
 * Bundles the request and response for saving a user's roles into the subject that pipeline tasks
 * share; both are set in the constructor only.
 */
namespace ZenvaLix.Pipelines.SaveUserRoles
{
    public class SaveUserRolesArgs : IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>
    {
        public SaveUserRolesArgs(SaveUserRolesRequest request, SaveUserRolesResponse response)
        {
            Request = request;
            Response = response;
        }

        public SaveUserRolesRequest Request
        {
            get;
            private set;
        }

        public SaveUserRolesResponse Response
        {
            get;
            private set;
        }

    }
}
