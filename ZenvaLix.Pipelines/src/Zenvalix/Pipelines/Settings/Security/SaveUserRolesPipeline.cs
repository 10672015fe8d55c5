using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveUserRoles;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Settings.Security
{
	/// <summary>
	/// Pipeline for modifying what roles a user belongs to.
	/// </summary>
	public class SaveUserRolesPipeline : Pipeline<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
	{

		/// <summary>
		/// Tasks run in the order given; clear, then add, then save replaces the user's roles.
		/// </summary>
		public SaveUserRolesPipeline(IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
		{
		}
	}
}
