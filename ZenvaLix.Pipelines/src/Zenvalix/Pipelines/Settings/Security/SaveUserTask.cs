using ZenvaLix.Pipelines.SaveUserRoles;

namespace ZenvaLix.Pipelines.Settings.Security
{
	/// <summary>
	/// Pipeline task that saves the user found in the pipeline arguments for users-roles pipelines.
	/// </summary>
	public class SaveUserTask : IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse> subject)
		{
			// Persists role changes made by earlier tasks; without it they stay in memory only.
			subject.Request.EditingUser.Save();
			return PipelineExecutionResult.Success;
		}
	}
}
