using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Marketing.Admin.CampaignSave
{
    /// <summary>
    /// Persists the campaign through the entity's own Save.
    /// </summary>
    public class SaveCampaignTask : IPipelineTask<Campaign>
    {
        public PipelineExecutionResult Execute(Campaign subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
