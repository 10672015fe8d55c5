/*
 * Pipeline step that persists the given category through its own Save method, then always reports
 * success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.CategorySave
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
