using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.CurrencyTasks
{
    /// <summary>
    /// Deletes the currency passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteCurrencyTask : IPipelineTask<Currency>
    {
        public PipelineExecutionResult Execute(Currency subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
