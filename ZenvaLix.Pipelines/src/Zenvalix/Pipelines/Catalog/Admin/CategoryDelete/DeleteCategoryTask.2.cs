/*
 * Pipeline step that deletes the given category through its own Delete method, then returns
 * Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.CategoryDelete
{
	using ZenvaLix.EntitiesV2;
	
	public class DeleteCategoryTask : IPipelineTask<Category>
	{
	    public PipelineExecutionResult Execute(Category subject)
		{
			subject.Delete();

			return PipelineExecutionResult.Success;
		}
	}
}
