/*
 * Concrete args for the app upload pipeline: the request with file and path, and the response that
 * receives the parsed manifest, both fixed at construction.
 */
namespace ZenvaLix.Pipelines.UploadApp
{
    public class UploadAppPipelineArgs : IPipelineArgs<UploadAppRequest, UploadAppResponse>
    {
        public UploadAppPipelineArgs(UploadAppRequest request, UploadAppResponse response)
        {
            Request = request;
            Response = response;
        }

        public UploadAppRequest Request
        {
            get;
            private set;
        }

        public UploadAppResponse Response
        {
            get;
            private set;
        }
    }
}
