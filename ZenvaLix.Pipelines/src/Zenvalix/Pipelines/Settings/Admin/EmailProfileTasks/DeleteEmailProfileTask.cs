using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.EmailProfileTasks
{
    /// <summary>
    /// Deletes the e-mail profile passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteEmailProfileTask : IPipelineTask<EmailProfile>
    {
        public PipelineExecutionResult Execute(EmailProfile subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
