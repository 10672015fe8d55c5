using ZenvaLix.Pipelines.SaveUserGroupRoles;

namespace ZenvaLix.Pipelines.Settings.Security.Group
{
    /// <summary>
    /// Pipeline task that saves the user/user group found in the pipeline arguments for users-roles pipelines.
    /// </summary>
    public class SaveUserGroupTask : IPipelineTask<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse> subject)
        {
            // Run last, so the cleared and added roles are stored together.
            subject.Request.EditingUserGroup.Save();
            return PipelineExecutionResult.Success;
        }
    }
}
