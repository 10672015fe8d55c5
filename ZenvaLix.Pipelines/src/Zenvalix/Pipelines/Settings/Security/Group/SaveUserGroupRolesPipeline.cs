using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveUserGroupRoles;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Settings.Security.Group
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
