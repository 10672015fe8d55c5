using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.SaveEmailProfile;

namespace ZenvaLix.Pipelines.Settings
{
    /// <summary>
    /// Pipeline task used to save the request's <see cref="EmailProfileInformation"/> to the Zenvalix
    /// database; the step of the "SaveEmailProfileInformation" pipeline that stores the record.
    /// </summary>
    public class SaveEmailProfileInformationTask : IPipelineTask<IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>>
    {
        private readonly IRepository<EmailProfileInformation> _emailProfileInformationRepository;

        public SaveEmailProfileInformationTask(IRepository<EmailProfileInformation> emailProfileInformationRepository)
        {
            _emailProfileInformationRepository = emailProfileInformationRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse> subject)
        {
            _emailProfileInformationRepository.Save(subject.Request.EmailProfileInformation);

            return PipelineExecutionResult.Success;
        }
    }
}
