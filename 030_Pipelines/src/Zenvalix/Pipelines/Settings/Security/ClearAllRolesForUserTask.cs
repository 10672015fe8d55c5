using System.Linq;
using Zenvalix.EntitiesV2;
using Zenvalix.Pipelines.SaveUserRoles;

namespace Zenvalix.Pipelines.Settings.Security
{
	/// <summary>
	/// Pipeline task that clears all roles for a specified user.
	/// </summary>
	public class ClearAllRolesForUserTask : IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
	{
		public PipelineExecutionResult Execute(IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse> subject)
		{
			// Removes the first role repeatedly instead of iterating, so removing does not change
			// a collection being enumerated.
			while (subject.Request.EditingUser.Roles.Count > 0)
			{
				var role = subject.Request.EditingUser.Roles.First();
				subject.Request.EditingUser.RemoveRole(role);
			}

			return PipelineExecutionResult.Success;
		}
	}
}
