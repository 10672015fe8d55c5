/*
 * Pipeline over any subject type that passes its tasks and logging service to Pipeline unchanged.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines
{
    public class GenericPipeline<T> : Pipeline<T>
    {
        public GenericPipeline(IPipelineTask<T>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
