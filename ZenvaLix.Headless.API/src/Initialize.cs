/*
 * Initialization pipeline step that runs headless API startup and reports success whenever
 * Startup.Initialize returns, even when it skipped setup.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;

namespace ZenvaLix.Headless.API
{
    public class Initialize : IPipelineTask<InitializeArgs>
    {
        public PipelineExecutionResult Execute(InitializeArgs subject)
        {
            Startup.Initialize();

            return PipelineExecutionResult.Success;
        }
    }
}
