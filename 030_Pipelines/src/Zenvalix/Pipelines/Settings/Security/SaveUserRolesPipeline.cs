using Zenvalix.EntitiesV2;
using Zenvalix.Pipelines.SaveUserRoles;
using Zenvalix.Infrastructure.Logging;

namespace Zenvalix.Pipelines.Settings.Security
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
