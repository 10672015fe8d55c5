/*
 * Pipeline over app upload args; the injected tasks run in array order, so the package must be
 * saved before its manifest is read.
 */
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.UploadApp
{
    public class UploadAppPipeline: Pipeline<IPipelineArgs<UploadAppRequest, UploadAppResponse>>
    {
        public UploadAppPipeline(IPipelineTask<IPipelineArgs<UploadAppRequest, UploadAppResponse>>[] tasks, Infrastructure.Logging.ILoggingService loggingService) : base(tasks, loggingService) { }
    }
}
