/*
 * Pipeline step that passes the incoming PriceGroup to the injected repository's Save and then
 * reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Settings.Admin.PriceGroupTasks
{
    /// <summary>
    /// Pipeline task used to save <see cref="PriceGroup"/>'s to Zenvalix database.
    /// </summary>
    public class SavePriceGroupTask : IPipelineTask<PriceGroup>
    {
        private readonly IRepository<PriceGroup> _priceGroupRepository;

        public SavePriceGroupTask(IRepository<PriceGroup> priceGroupRepository)
        {
            _priceGroupRepository = priceGroupRepository;
        }

        public PipelineExecutionResult Execute(PriceGroup priceGroup)
        {
            _priceGroupRepository.Save(priceGroup);

            // Success is returned unconditionally; the task adds no result of its own beyond the
            // save call.
            return PipelineExecutionResult.Success;
        }
    }
}
