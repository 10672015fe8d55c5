using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveUserRoles;

namespace ZenvaLix.Pipelines.Settings.Security
{
	/// <summary>
	/// Pipeline task that adds a user to the roles specified.
	/// </summary>
	public class AddUserToRolesTask : IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse> subject)
		{
			// Roles are added on top of the current ones; clearing happens in a separate task, so
			// task order decides whether this replaces or extends.
			foreach (var role in subject.Request.Roles)
			{
				subject.Request.EditingUser.AddRole(role);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
