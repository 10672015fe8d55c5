using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.SaveEmailProfile
{
    /// <summary>
    /// The email profile information to validate and save.
    /// </summary>
    public class SaveEmailProfileInformationRequest : PipelineRequest
    {
        public EmailProfileInformation EmailProfileInformation { get; set; }
    }
}
