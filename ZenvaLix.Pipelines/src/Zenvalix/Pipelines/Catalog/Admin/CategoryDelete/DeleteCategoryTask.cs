/*
 * Pipeline step that deletes the given category by calling its own Delete method, then always
 * reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.CategoryDelete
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
