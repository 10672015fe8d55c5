using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Marketing.Admin.CampaignDelete
{
    /// <summary>
    /// Deletes the campaign passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteCampaignTask : IPipelineTask<Campaign>
    {
        public PipelineExecutionResult Execute(Campaign subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
