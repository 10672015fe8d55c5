using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.SaveEmailProfile;

namespace ZenvaLix.Pipelines.Settings
{
    /// <summary>
    /// Pipeline used to validate and save the <see cref="SaveEmailProfileInformationRequest.EmailProfile"/>.
    /// </summary>
    public class SaveEmailProfileInformationPipeline : Pipeline<IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveEmailProfileInformationPipeline"/> class.
        /// </summary>
        public SaveEmailProfileInformationPipeline(IPipelineTask<IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
