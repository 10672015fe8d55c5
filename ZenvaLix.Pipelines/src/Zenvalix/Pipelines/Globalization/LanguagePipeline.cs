/*
 * Pipeline over globalization Language subjects. Its constructor passes the tasks and logging
 * service straight to the base Pipeline.
 */
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Globalization
{
    public class LanguagePipeline : Pipeline<Infrastructure.Globalization.Language>
    {
        public LanguagePipeline(IPipelineTask<Infrastructure.Globalization.Language>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
