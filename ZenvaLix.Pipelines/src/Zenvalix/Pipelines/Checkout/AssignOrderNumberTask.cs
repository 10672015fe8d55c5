/*
 * Gives a purchase order a number from the number series service, using the name of the order
 * number series set on the order's product catalog group.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Checkout
{
    public class AssignOrderNumberTask : IPipelineTask<PurchaseOrder>
    {
        private readonly INumberSeriesService _numberSeriesService;

        public AssignOrderNumberTask(INumberSeriesService numberSeriesService)
        {
            _numberSeriesService = numberSeriesService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // An existing order number is kept, so running the task again does not draw another
            // number from the series.
            if (string.IsNullOrEmpty(subject.OrderNumber))
            {
                subject.OrderNumber = _numberSeriesService.GetNumber(subject.ProductCatalogGroup.OrderNumberSerie.OrderNumberName);
            }
            
            return PipelineExecutionResult.Success;
        }
    }
}
