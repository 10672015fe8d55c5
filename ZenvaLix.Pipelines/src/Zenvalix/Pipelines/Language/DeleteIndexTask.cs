/*
 * Drops the product search index named for the language's culture code and reports success.
 */
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.RavenDB;

namespace ZenvaLix.Pipelines.Language
{
    public class DeleteIndexTask : IPipelineTask<Infrastructure.Globalization.Language>
    {
        readonly IRavenDbStoreProvider _storeProvider;

        public DeleteIndexTask(IRavenDbStoreProvider storeProvider)
        {
            _storeProvider = storeProvider;
        }

        public PipelineExecutionResult Execute(Infrastructure.Globalization.Language subject)
        {
            // This name must stay identical to the one the create task formats, or the index would
            // be left behind.
            _storeProvider.GetStore().DatabaseCommands.DeleteIndex("Products/ByPropertyRecurse/" + subject.CultureCode);
            return PipelineExecutionResult.Success;
        }
    }
}
