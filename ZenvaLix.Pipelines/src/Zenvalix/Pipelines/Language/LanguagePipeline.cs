/*
 * Language pipeline that passes the injected task array unchanged to the base Pipeline
 * constructor.
 */
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Pipelines.Language
{
    public class LanguagePipeline : Pipeline<Infrastructure.Globalization.Language>
    {
        public LanguagePipeline(IPipelineTask<Infrastructure.Globalization.Language>[] tasks) : base(tasks)
        {
        }
    }
}
