/*
 * Pairs one save-email-profile request with its response object, so the tasks given these args can
 * share that pair.
 */
namespace ZenvaLix.Pipelines.SaveEmailProfile
{
    /// <summary>
    /// Holds the request and response shared by the tasks of this pipeline.
    /// </summary>
    public class SaveEmailProfileInformationPipelineArgs : IPipelineArgs<SaveEmailProfileInformationRequest, SaveEmailProfileInformationResponse>
    {
        public SaveEmailProfileInformationPipelineArgs(SaveEmailProfileInformationRequest request, SaveEmailProfileInformationResponse response)
        {
            // Neither argument is checked, so a null is stored as given.
            Request = request;
            Response = response;
        }

        public SaveEmailProfileInformationRequest Request
        {
            get;
            // Only the constructor assigns Request, though the request object itself stays
            // changeable.
            private set;
        }

        public SaveEmailProfileInformationResponse Response
        {
            get;
            private set;
        }
    }
}
