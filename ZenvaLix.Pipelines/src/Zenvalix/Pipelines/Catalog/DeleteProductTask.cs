/*
 * Deletes the given product through its own Delete method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class DeleteProductTask : IPipelineTask<Product>
    {
        public PipelineExecutionResult Execute(Product subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
