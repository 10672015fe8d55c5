using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Marketing.Admin.CampaignItemDelete
{
    /// <summary>
    /// Deletes the campaign item passed in by calling the entity's own Delete.
    /// </summary>
    public class DeleteCampaignItemTask : IPipelineTask<CampaignItem>
    {
        public PipelineExecutionResult Execute(CampaignItem subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
