using Zenvalix.EntitiesV2;
using Zenvalix.Pipelines.SaveUserGroupRoles;
using Zenvalix.Infrastructure.Logging;

namespace Zenvalix.Pipelines.Settings.Security.Group
{
	/// <summary>
	/// Pipeline for modifying what roles a user group belongs to.
	/// </summary>
	public class SaveUserGroupRolesPipeline : Pipeline<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>
	{
		/// <summary>
		/// Task order matters: clearing after adding would leave the group with no roles.
		/// </summary>
		public SaveUserGroupRolesPipeline(IPipelineTask<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
		{
		}
	}
}
