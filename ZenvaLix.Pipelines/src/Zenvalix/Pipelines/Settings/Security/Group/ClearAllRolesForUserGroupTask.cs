/*
 * Pipeline step that removes every role from the request's EditingUserGroup until its Roles
 * collection is empty.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveUserGroupRoles;
using System.Linq;

namespace ZenvaLix.Pipelines.Settings.Security.Group
{
	/// <summary>
	/// Pipeline task that clears all roles for a specified user/user group.
	/// </summary>
	public class ClearAllRolesForUserGroupTask : IPipelineTask<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse> subject)
		{
			// Takes the first remaining role on each pass rather than using foreach, so Roles is
			// not modified during enumeration; the loop ends only once RemoveRole brings Count to
			// zero.
			while (subject.Request.EditingUserGroup.Roles.Count > 0)
			{
				var role = subject.Request.EditingUserGroup.Roles.First();
				subject.Request.EditingUserGroup.RemoveRole(role);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
