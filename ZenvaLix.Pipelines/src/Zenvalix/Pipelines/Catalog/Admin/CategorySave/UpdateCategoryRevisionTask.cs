/*
 * Pipeline step that hands the category to the injected IUpdateAuditModifiedData updater and then
 * always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Revisions;

namespace ZenvaLix.Pipelines.Catalog.Admin.CategorySave
{
    public class UpdateCategoryRevisionTask : IPipelineTask<Category>
    {
        /// <summary>
        /// Set once in the constructor and reused for every Execute call.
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
