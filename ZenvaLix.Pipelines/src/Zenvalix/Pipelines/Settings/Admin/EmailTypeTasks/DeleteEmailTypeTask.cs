using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Settings.Admin.EmailTypeTasks
{
    /// <summary>
    /// Deletes the e-mail type passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteEmailTypeTask : IPipelineTask<EmailType>
    {
        public PipelineExecutionResult Execute(EmailType subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
