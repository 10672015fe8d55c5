/*
 * Pipeline task that logs a purchase order's human-readable debug string through the injected
 * logging service.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Common
{
    public class HumanReadableDebugStringTask : IPipelineTask<PurchaseOrder>
    {
        private readonly ILoggingService _loggingService;
		
        public HumanReadableDebugStringTask(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // The log entry is tagged with this task's type, and the task succeeds whatever was
            // logged.
            _loggingService.Log<HumanReadableDebugStringTask>(subject.ToHumanReadableDebugString());
            return PipelineExecutionResult.Success;
        }
    }
}
