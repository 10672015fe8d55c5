/*
 * Pipeline step that hands the incoming PriceGroup to the injected repository's Delete and then
 * reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.PriceGroupTasks
{
    /// <summary>
    /// Pipeline task used to Delete <see cref="PriceGroup"/>'s to Zenvalix database.
    /// </summary>
    public class DeletePriceGroupTask : IPipelineTask<PriceGroup>
    {
        private readonly IRepository<PriceGroup> _priceGroupRepository;

        public DeletePriceGroupTask(IRepository<PriceGroup> priceGroupRepository)
        {
            _priceGroupRepository = priceGroupRepository;
        }

        public PipelineExecutionResult Execute(PriceGroup priceGroup)
        {
            // No check comes before the call, so the price group goes to the repository exactly as
            // received.
            _priceGroupRepository.Delete(priceGroup);

            return PipelineExecutionResult.Success;
        }
    }
}
