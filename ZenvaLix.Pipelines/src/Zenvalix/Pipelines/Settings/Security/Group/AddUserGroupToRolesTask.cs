/*
 * Pipeline step that adds each role in the request's Roles to the EditingUserGroup and reports
 * success.
 */
using ZenvaLix.Pipelines.SaveUserGroupRoles;

namespace ZenvaLix.Pipelines.Settings.Security.Group
{
	/// <summary>
	/// Pipeline task that adds a <see cref="SaveUserGroupRolesRequest.EditingUserGroup"/> to <see cref="SaveUserGroupRolesRequest.Roles"/>.
	/// </summary>
	public class AddUserGroupToRolesTask : IPipelineTask<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse> subject)
		{
			// With an empty Roles list nothing is added; how duplicate roles are handled is left
			// to AddRole.
			foreach (var role in subject.Request.Roles)
			{
				subject.Request.EditingUserGroup.AddRole(role);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
