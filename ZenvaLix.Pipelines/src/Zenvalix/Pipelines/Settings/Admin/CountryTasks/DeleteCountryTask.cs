using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.CountryTasks
{
    /// <summary>
    /// Deletes the country passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteCountryTask : IPipelineTask<Country>
    {
        public PipelineExecutionResult Execute(Country subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
