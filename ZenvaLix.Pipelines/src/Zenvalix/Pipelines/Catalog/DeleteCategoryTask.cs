/*
 * Deletes the given category through its own Delete method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class DeleteCategoryTask : IPipelineTask<Category>
    {
        public PipelineExecutionResult Execute(Category subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
