using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.OrderNumberSerieTasks
{
    /// <summary>
    /// Deletes the order number series passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteOrderNumberSerieTask : IPipelineTask<OrderNumberSerie>
    {
        public PipelineExecutionResult Execute(OrderNumberSerie subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
