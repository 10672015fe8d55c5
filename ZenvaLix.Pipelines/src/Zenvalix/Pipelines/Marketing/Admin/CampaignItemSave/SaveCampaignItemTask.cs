using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Marketing.Admin.CampaignItemSave
{
    /// <summary>
    /// Persists the campaign item through the entity's own Save.
    /// </summary>
    public class SaveCampaignItemTask : IPipelineTask<CampaignItem>
    {
        public PipelineExecutionResult Execute(CampaignItem subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
