/*
 * Pipeline step that strips every role from the request's EditingUser.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveUserRoles;

namespace ZenvaLix.Pipelines.Settings.Security
{
	/// <summary>
	/// Pipeline task that clears all roles for a specified user.
	/// </summary>
	public class ClearAllRolesForUserTask : IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse> subject)
		{
			// Removes the first role on each pass instead of enumerating Roles, so the collection
			// is not changed while it is being iterated; the loop ends only because RemoveRole
			// lowers Count.
			while (subject.Request.EditingUser.Roles.Count > 0)
			{
				var role = subject.Request.EditingUser.Roles.First();
				subject.Request.EditingUser.RemoveRole(role);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
