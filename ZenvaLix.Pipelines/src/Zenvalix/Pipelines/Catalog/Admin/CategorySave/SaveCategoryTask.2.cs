/*
 * Pipeline step that saves the given category through its own Save method, then returns Success.
 */
namespace ZenvaLix.Pipelines.Catalog.Admin.CategorySave
{
	using ZenvaLix.EntitiesV2;
	
	public class SaveCategoryTask : IPipelineTask<Category>
	{
	    public PipelineExecutionResult Execute(Category subject)
		{
			subject.Save();

			return PipelineExecutionResult.Success;
		}
	}
}
