/*
 * Pipeline step that passes the category to an injected audit updater so its modified data is
 * refreshed, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.CategorySave
{
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.EntitiesV2.Revisions;

	public class UpdateCategoryRevisionTask : IPipelineTask<Category>
	{
		/// <summary>
		/// Set once by the constructor and used by each Execute call.
		/// </summary>
		private readonly IUpdateAuditModifiedData _updater;

		public UpdateCategoryRevisionTask(IUpdateAuditModifiedData updater)
		{
			_updater = updater;
		}

	    public PipelineExecutionResult Execute(Category subject)
		{
			_updater.Update(subject);
            return PipelineExecutionResult.Success;
		}
	}
}
