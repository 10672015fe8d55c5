/*
 * Saves the given category through its own Save method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class SaveCategoryTask : IPipelineTask<Category>
    {
        public PipelineExecutionResult Execute(Category subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
