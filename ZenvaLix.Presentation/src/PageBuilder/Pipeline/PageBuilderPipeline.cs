/*
 * A page-builder pipeline over SectionGroup that only passes its tasks and logging service to the
 * base Pipeline.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Presentation.PageBuilder.Pipeline
{
    public class PageBuilderPipeline : Pipeline<SectionGroup>
    {
        public PageBuilderPipeline(IPipelineTask<SectionGroup>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
