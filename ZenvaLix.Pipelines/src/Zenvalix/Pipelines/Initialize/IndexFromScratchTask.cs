using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.Initialization;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Pipelines.Initialize
{
    /// <summary>
    /// Startup task that builds the search indexes from scratch (the configured IScratchIndexer, as the search settings'
    /// rebuild does), so the site searches what the database holds.
    /// </summary>
    public class IndexFromScratchTask : IPipelineTask<InitializeArgs>
    {
        public PipelineExecutionResult Execute(InitializeArgs subject)
        {
            ObjectFactory.Instance.Resolve<IScratchIndexer>().Index();
            return PipelineExecutionResult.Success;
        }
    }
}
